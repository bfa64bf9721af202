/*
 * Couples dungeon input state to the UI around it. Start resolves each component from its assigned
 * GameObject, and Update then runs every frame. Each frame it locks or unlocks the member panel
 * and map button from movement and delivery flags, holds dGData.inputMode at 1000 while a dialog
 * is up, raises the return-to-town dialog when dCData asks for it, and passes on one-shot redraw
 * requests. Other components call the public methods to queue information-log lines, start text
 * events and hand over items. Saved input modes live on one stack, inputModeBack, which dialogs
 * and events share.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using UnityEngine.Events;

public class InputDGMNControl : MonoBehaviour
{

    #region public members

    public GameObject dCD;
    DCData dCData;

    public GameObject dGD;
    DGData dGData;

    public GameObject dialogPrefab;
    public dialogControl dialogCtrl;

    public GameObject textViewPrefab;
    public textViewControl tvc;

    public GameObject statusCanvasMain;
    public memberStatusControl msc;

    public GameObject statusCanvasDungeon;
    public memberStatusControlView mscv;

    public GameObject memberPanelSelecterPrefab;
    public membersViewSelecter mvs;

    public GameObject saveLoad;
    public SaveLoadControl slc;

    public GameObject mscvFront0;
    public GameObject mscvFront1;
    public GameObject mscvFront2;
    public GameObject mscvFront3;
    public GameObject mscvFront4;
    public GameObject mscvFront5;

    public GameObject informationLogLinePrefab;
    public InformationLogControl ilc;

    public GameObject miniImage;
    public MiniStatusControl minisc;

    public GameObject mapButton;
    public Button mapBtn;

    public GameObject tempBox;
    public GameObject itemTempPanel;
    public ItemTempPanelHandler itph;
    public TempSceneControl tsc;

    public GameObject nTInput;
    public NTInputCheck ntic;

    public CanvasGroup cvg;

    public List<string> itemDialog = new List<string>()
    {
        "(",
        ") ",
        "obtained."
    };

    public List<string> useDialog = new List<string>()
    {
        "(",
        ") ",
        "used."
    };

    public List<string> townDialog = new List<string>()
    {
        "Return to town?",
        "Clear quest and return to town?"
    };

    public List<string> noTownDialog = new List<string>()
    {
        "You cannot return to town during this quest."
    };

    public List<string> summonDialog = new List<string>()
    {
        "The summon ",
        " has been unlocked in the skill tree!"
    };

    public List<string> itemErrerDialog = new List<string>()
    {
        "◆◇◆◇◆　アイテム指定エラー　　index=",
        "  |  name = ",
        "  |  Count = ",
        "　◆◇◆◇◆"
    };
    public string itemErrerDialog2 = "◆◇◆◇◆　アイテム指定エラー　　　　アイテムが設定されていません　◆◇◆◇◆";
    #endregion

    #region private members

    public float waitTime = 0.5f;
    float tm;
    /// <summary>
    /// Stack of input modes saved before inputMode is set to 1000; dialogs and StartEvent push,
    /// while CheckRemove and EndEvent pop the last entry.
    /// </summary>
    private List<int> inputModeBack = new List<int>();
    bool dialogFlg = false;
    /// <summary>
    /// Set while the town dialog is open, so each request shows it once; both dialog callbacks
    /// clear it.
    /// </summary>
    bool procTownDialogFlg = false;
    bool textFlg = false;
    public bool memberRefresh = false;

    #endregion

    #region private methods

    // Use this for initialization
    void Start()
    {
        dCData = dCD.GetComponent<DCData>();
        dGData = dGD.GetComponent<DGData>();
        dialogCtrl = dialogPrefab.GetComponent<dialogControl>();
        tvc = textViewPrefab.GetComponent<textViewControl>();
        msc = statusCanvasMain.GetComponent<memberStatusControl>();
        mscv = statusCanvasDungeon.GetComponent<memberStatusControlView>();
        mvs = memberPanelSelecterPrefab.GetComponent<membersViewSelecter>();
        ilc = informationLogLinePrefab.GetComponent<InformationLogControl>();
        // The CanvasGroup on the member panel selector; StatusLockOn and StatusLockOff toggle it,
        // and Update reads it as the lock state.
        cvg = memberPanelSelecterPrefab.GetComponent<CanvasGroup>();
        minisc = miniImage.GetComponent<MiniStatusControl>();
        mapBtn = mapButton.GetComponent<Button>();
        slc = saveLoad.GetComponent<SaveLoadControl>();
        itph = itemTempPanel.GetComponent<ItemTempPanelHandler>();
        tsc = tempBox.GetComponent<TempSceneControl>();
        ntic = nTInput.GetComponent<NTInputCheck>();
        // Closing the item menu turns dungeon input back on; the lambda ignores its argument.
        tsc.HideMenu = n => ntic.DungeonInputOnInv();

        mscvFront0 = memberPanelSelecterPrefab.transform.FindChild("front0").gameObject;
        mscvFront1 = memberPanelSelecterPrefab.transform.FindChild("front1").gameObject;
        mscvFront2 = memberPanelSelecterPrefab.transform.FindChild("front2").gameObject;
        mscvFront3 = memberPanelSelecterPrefab.transform.FindChild("front3").gameObject;
        mscvFront4 = memberPanelSelecterPrefab.transform.FindChild("front4").gameObject;
        mscvFront5 = memberPanelSelecterPrefab.transform.FindChild("front5").gameObject;
    }

    // Update is called once per frame
    void Update()
    {
        // The blocksRaycasts checks make lock and unlock run once per change of state, not every
        // frame.
        if (dGData.moveFlg || dGData.moveFlg2)
        {
            if (cvg.blocksRaycasts)
            {
                StatusLockOn();
                MiniMapButtonOff();
            }
        }
        else if (!dGData.invDeliveryFlg)
        {
            // While the mini map is open, or while an item delivery is running (the else below),
            // inputMode is forced to 1000 every frame.
            if (dGData.miniMapFlg)
            {
                dGData.inputMode = 1000;
            }
            else if (!cvg.blocksRaycasts)
            {
                StatusLockOff();
                MiniMapButtonOn();
            }
        }
        else
        {
            dGData.inputMode = 1000;
        }

        if (dialogCtrl.isShow)
        {
            // Only the first frame of a dialog saves the mode, so a dialog that stays open pushes
            // one entry.
            if (!dialogFlg)
            {
                inputModeBack.Add(dGData.inputMode);
                dGData.inputMode = 1000;
                dialogFlg = true;
                tm = 0.0f;
            }
        }
        else
        {
            if (dialogFlg)
            {
                // The mode comes back waitTime seconds after the dialog closes; until then
                // dialogFlg stays set and inputMode stays 1000.
                if(CheckRemove())
                {
                    dialogFlg = false;
                }
            }
        }

        if (!procTownDialogFlg)
        {
            if (dCData.townDialogFlg)
            {
                // The lists are rebuilt on each request, so any change made to these public lists
                // elsewhere is replaced before display.
                townDialog = new List<string>()
                {
                    "Return to town?",
                    "Clear quest and return to town?"
                };

                noTownDialog = new List<string>()
                {
                    "You cannot return to town during this quest."
                };

                procTownDialogFlg = true;
                if (dCData.qd.portal)
                {
                    // dialogNo indexes the two-entry townDialog list, so it must be 0 or 1.
                    dialogCtrl.ShowDialog(townDialog[dCData.dialogNo], RetTownDialog, dialogControl.Mode.YesNo);
                }
                else
                {
                    dialogCtrl.ShowDialog(noTownDialog[0], RetNoTownDialog, dialogControl.Mode.Check);
                }
            }
        }

        if (memberRefresh)
        {
            memberRefresh = false;
            // The flag is cleared before the redraw, so setting it again later asks for another
            // redraw.
            DrawUpdateHandler.CallDrawUpdate("memberPanelSelecterPrefab");
        }
    }

    public void MiniMapButtonOn()
    {
        mapBtn.interactable = true;
    }

    public void MiniMapButtonOff()
    {
        mapBtn.interactable = false;
    }

    /// <summary>
    /// Locks the status panel and dungeon input and sets invDeliveryFlg, which Update reads to hold
    /// inputMode at 1000. It then replaces the temp panel's items with this single item and opens
    /// the item box.
    /// </summary>
    public void ItemDelivery(ItemDataSet ids)
    {
        List<ItemDataSet> l_ids=new List<ItemDataSet>();
        StatusLockOn();
        ntic.DungeonInputOffInv();

        dGData.invDeliveryFlg = true;
        l_ids.Add(ids);
        itph.items.Clear();
        itph.items.AddRange(l_ids);
        tsc.OpenItemBox();
    }

    public void DispInfoLogOn()
    {
        ilc.startCue = true;
    }

    /// <summary>
    /// Stops new lines from appearing and removes both the lines on screen and any still queued.
    /// </summary>
    public void DispInfoLogOff()
    {
        ilc.startCue = false;
        ilc.ClearLog();
        ilc.ClearCue();
    }

    public void DispInfoLogSummon(string summonName)
    {
        ilc.QueueDialog("The summon " + summonName + " has been unlocked in the skill tree!");
    }

    /// <summary>
    /// Example: ("Potion", 3) queues "Obtained 3 Potion", and a count of -1 leaves the number out.
    /// Any other count of 0 or below queues an error entry with code -1001, and an empty name
    /// queues one with -1000.
    /// </summary>
    public void DispInfoLog(string itemName, int cnt)
    {
        if (itemName != string.Empty)
        {
            if (cnt > 0)
            {
                ilc.QueueDialog("Obtained " + cnt + " " + itemName);
            }
            else if (cnt == -1)
            {
                ilc.QueueDialog("Obtained " + itemName);
            }
            else
            {
                DispErrerLogItem(-1001, itemName, cnt);
            }
        }
        else
        {
            DispErrerLogItem(-1000, itemName, cnt);
        }
    }

    /// <summary>
    /// Follows the same rules as DispInfoLog, with Used wording and codes -2001 and -2000.
    /// </summary>
    public void DispInfoLogUse(string useName, int cnt)
    {
        if (useName != string.Empty)
        {
            if (cnt > 0)
            {
                ilc.QueueDialog("Used " + cnt + " " + useName);
            }
            else if (cnt == -1)
            {
                ilc.QueueDialog("Used " + useName);
            }
            else
            {
                DispErrerLogItem(-2001, useName, cnt);
            }
        }
        else
        {
            DispErrerLogItem(-2000, useName, cnt);
        }
    }

    public void DispErrerLogItem(int itemindex, string name, int cnt)
    {
        // Joins the first three items of itemErrerDialog with the code, name and count.
        ilc.QueueDialog(itemErrerDialog[0] + itemindex + itemErrerDialog[1] + name + itemErrerDialog[2] + cnt
        );
    }

    public void DispErrerLogItem()
    {
        ilc.QueueDialog(itemErrerDialog2);
    }

    public void StartEvent(string fn, string id)
    {
        // Saves the current mode and holds inputMode at 1000 until EndEvent, which the text view
        // calls when it is done.
        inputModeBack.Add(dGData.inputMode);
        dGData.inputMode = 1000;
        tvc.clearViewData();
        tvc.setViewDataFile(fn, id);
        tvc.showTextData(EndEvent);
    }

    public void EndEvent()
    {
        // Restores the most recent saved mode if there is one, then clears the action flags on
        // both data objects.
        if (inputModeBack.Count > 0)
        {
            dGData.inputMode = inputModeBack[inputModeBack.Count - 1];
            inputModeBack.RemoveAt(inputModeBack.Count - 1);
        }
        dGData.actionFlg = false;
        dCData.pm6.actionFlg = false;
    }

    public void RetNoTownDialog(bool fl)
    {
        // Writes 2, the same value RetTownDialog stores for a no answer, and clears both flags so
        // the next request can be shown.
        dCData.retTownDialog = 2;
        dCData.townDialogFlg = false;
        procTownDialogFlg = false;
    }

    public void RetTownDialog(bool fl)
    {
        // Yes stores 1 and no stores 2 in dCData.retTownDialog.
        if (fl)
        {
            dCData.retTownDialog = 1;
        }
        else
        {
            dCData.retTownDialog = 2;
        }
        dCData.townDialogFlg = false;
        procTownDialogFlg = false;
    }

    bool CheckRemove()
    {
        bool ret = false;
        // tm was reset when the dialog opened and grows only here, after it closed. With waitTime
        // 0.5, the mode returns on the first frame more than half a second after closing.
        tm += Time.deltaTime;
        if (tm > waitTime)
        {
            if (inputModeBack.Count > 0)
            {
                dGData.inputMode = inputModeBack[inputModeBack.Count - 1];
                inputModeBack.RemoveAt(inputModeBack.Count - 1);
            }
            ret = true;
        }
        return ret;
    }

    public void StatusLockOn()
    {
        // Update treats blocksRaycasts being false as locked.
        cvg.interactable = false;
        cvg.blocksRaycasts = false;
    }

    public void StatusLockOff()
    {
        cvg.interactable = true;
        cvg.blocksRaycasts = true;
    }

    public void MemberStatusShow()
    {
        mscv.Show();
    }

    public void MemberStatusHide()
    {
        mscv.Hide();
    }
}
#endregion
