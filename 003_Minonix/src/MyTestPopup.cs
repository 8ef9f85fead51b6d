/*
 * Test popup typed by MyTestPopupVO. Its Init logs the mission id from Data and writes it into a
 * text field. The value object holds only that id plus the IValueObject members.
 */
using Minonix.Client.Gui.Services;
using Minonix.Client.Gui.Views;
using UnityEngine;
using UnityEngine.UI;

public class MyTestPopup : HeroesPopup<MyTestPopupVO>
{
    public Text TesText;

    protected override void Init()
    {
        Debug.Log("MyTestPopup " + Data.MissionId);
        TesText.text = Data.MissionId.ToString();
    }
}

public class MyTestPopupVO : IValueObject
{
    public int MissionId;

    public string Name { get; set; }
    public bool IsDebug { get; set; }
}
