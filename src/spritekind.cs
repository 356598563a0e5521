/// <summary>
/// The sprite kinds that exempleEditor shows.
/// </summary>
public enum spritekind {
	Toto,
	Foo,
	Bar,
	Blah,
}
