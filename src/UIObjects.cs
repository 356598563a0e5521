/*
 * Gathers references to interface GameObjects, scripts, a sprite and a camera in one serializable
 * container, so a component with a field of this type can assign them all in the Unity Inspector
 * and reach them through that single field.
 */
using UnityEngine;

[System.Serializable]
public class UIObjects {
    
    public GameObject settings;
    public SettingsScript settingsScript;
    
    public GoodJobScript goodJob;
    public GoodJobScript badJob;
    public GoodJobScript nullJob;
    
    public GameObject saveButton;
    public GameObject undoButton;
    public GameObject settingsButton;
    public GameObject statsButton;
    public GameObject homeButton;
    
    public GameObject SavedMessage;
    public UISlicedSprite SavedMessageBG;
    
    public movsListScript replayObject;
    
    public GameObject backConfirm;
    
    public selectorScript selectorMode;
    
    public GameObject bottom_point_ref;
    public UICamera boundBottomUICamera;
    
    public dialogRate rate;


}
