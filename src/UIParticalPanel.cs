/*
 * Panel type whose init and open overrides only call the AbstractPanel base.
 */
using SydaTia.Game;
using Ixberex;
using UnityEngine;
using UnityEngine.UI;

public class UIParticalPanel : AbstractPanel
{

    protected override void OnUIInit()
    {
        base.OnUIInit();
    }

    protected override void OnPanelOpen(params object[] args)
    {
        base.OnPanelOpen(args);
    }
}
