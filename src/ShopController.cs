/*
 * Shows and hides an acorn or leaf shop window by moving its transform on or off screen. Awake
 * registers the instance with GuiManager by object type. Opening saves GuiManager's drag, button
 * and s layers, raises them, hides the camera of any other open window and makes the back button
 * close the shop. Closing restores the layers, one camera and the earlier back-button procedure,
 * so opens and closes must alternate.
 */
using UnityEngine;

public class ShopController : MonoBehaviour
{
    public Transform window;
    public TextMesh title;
    public TextMesh acornAmount;
    public TextMesh leafAmount;
    /// <summary>
    /// Chooses which branch ToggleWindow runs.
    /// </summary>
    internal bool windowOpen = false;
    public objectTypes objectType;

    public ButtonController[] shopButtons;

    /// <summary>
    /// These fields hold GuiManager's values from the last opening; the initial values only apply
    /// if the window closes before it has ever opened.
    /// </summary>
    private int oldDragLayer = 27;
    private int oldButtonLayer = GameManager.layerButtons;
    private int oldSLayer = 28;

    public void Awake()
    {
        OwnAwake();
    }

    private void OwnAwake()
    {
        PrepareWindow();
    }

    private void PrepareWindow()
    {
        if (title != null)
        {
            title.GetComponent<Renderer>().material.color = GuiManager.colorBrownDark;
        }

        // Only acorn and leaf shops register themselves with GuiManager.
        if (objectType == objectTypes.acorn)
        {
            GuiManager.instance.shopAcornWindow = this;
        }
        else if (objectType == objectTypes.leaf)
        {
            GuiManager.instance.shopLeafWindow = this;
        }
    }

    internal void ToggleWindow()
    {
        if (windowOpen == false)
        {
            // Only the acorn shop refreshes its button prices on opening.
            if (objectType == objectTypes.acorn)
            {
                foreach (ButtonController b in shopButtons)
                {
                    b.UpdateHardPrice();
                }
            }
            
            windowOpen = true;

            if (acornAmount != null)
            {
                acornAmount.text = "" + DataManager.acornAmount;
            }

            if (leafAmount != null)
            {
                leafAmount.text = "" + DataManager.leafAmount;
            }

            // A button layer of zero or less is saved as GameManager.layerButtons, so closing
            // restores that default instead.
            if (GuiManager.instance.buttonLayer > 0)
            {
                oldButtonLayer = GuiManager.instance.buttonLayer;
            }
            else
            {
                oldButtonLayer = GameManager.layerButtons;
            }

            oldSLayer = GuiManager.instance.sLayer;
            oldDragLayer = GuiManager.instance.dragLayer;

            GuiManager.instance.dragLayer = 40;
            GuiManager.instance.buttonLayer = 26;
            GuiManager.instance.sLayer = 40;

            window.position = new Vector3(0, 0, window.position.z);

            if (GuiManager.instance.sWindowOpen)
            {
                PrefabManager.instance.sCamera.gameObject.SetActive(false);
            }

            if (GuiManager.instance.aWindowOpen || GuiManager.instance.dailyWindowOpen)
            {
                PrefabManager.instance.aCamera.gameObject.SetActive(false);
            }

            if (GuiManager.instance.galleryWindowOpen)
            {
                GalleryManager.instance.galleryCamera.gameObject.SetActive(false);
            }

            GuiManager.instance.SaveBackButtonProcedure();
            // The earlier procedure is saved first, so the back button now closes the shop and
            // closing can bring the old one back.
            GuiManager.instance.backButtonProcedure = new Procedure(ToggleWindow);
        }
        else
        {
            // A y of 500 moves the window off screen instead of disabling it.
            window.position = new Vector3(0, 500, window.position.z);

            GuiManager.instance.buttonLayer = oldButtonLayer;

            // Opening may disable several cameras, but this else-if chain re-enables at most one,
            // checking them in this order.
            if (GuiManager.instance.aWindowOpen || GuiManager.instance.dailyWindowOpen)
            {
                PrefabManager.instance.aCamera.gameObject.SetActive(true);
            }
            else if (GuiManager.instance.sWindowOpen)
            {
                PrefabManager.instance.sCamera.gameObject.SetActive(true);
            }
            else if (GuiManager.instance.galleryWindowOpen)
            {
                GalleryManager.instance.galleryCamera.gameObject.SetActive(true);
            }

            GuiManager.instance.dragLayer = oldDragLayer;
            GuiManager.instance.sLayer = oldSLayer;

            GuiManager.instance.SetOldBackButtonProcedure();

            windowOpen = false;
        }
    }
}
