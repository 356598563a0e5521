/// <summary>
/// Holds one promoted app's icon URL, package, name, store id and weight; WeightStart and WeightEnd
/// store its cumulative range for weighted picking.
/// </summary>
public class AppOfTheDayItem
{
    public string Icon;
    public string PackageName;
    public string AppName;
    public string AppStoreID;
    public int Weight;
    public int WeightStart;
    public int WeightEnd;

    public AppOfTheDayItem(string icon, string packageName, string appName, string appStoreID, int weight)
    {
        Icon = icon;
        PackageName = packageName;
        AppName = appName;
        AppStoreID = appStoreID;
        Weight = weight;
    }
}
