/*
 * Wraps the dungeon save data: the dc and dg parts plus saveSwitch, which records whether a save
 * exists. Set fills both parts and sets the switch to 10. SaveSyncStart and SaveSyncEnd move it to
 * 11 and back, and CheckSaveData reports true for any nonzero value.
 */
using System;
using UnityEngine;

[Serializable]
public class DungeonSaveLoad {
    public int saveSwitch;
    public DungeonSaveLoadDCData dc;

    public DungeonSaveLoadDGData dg;

    public DungeonSaveLoad() {
        this.saveSwitch = 0;
        this.dc = new DungeonSaveLoadDCData();
        this.dg = new DungeonSaveLoadDGData();
    }

    /// <summary>
    /// A null source gives the same defaults as the parameterless constructor, and a missing dc or
    /// dg is replaced with a new empty one.
    /// </summary>
    public DungeonSaveLoad(DungeonSaveLoad dsv) {
        if (dsv == null) {
            this.saveSwitch = 0;
            this.dc = new DungeonSaveLoadDCData();
            this.dg = new DungeonSaveLoadDGData();
        } else {
            this.saveSwitch = dsv.saveSwitch;
            if (dsv.dc != null) {
                this.dc = new DungeonSaveLoadDCData();
                this.dc.Set(dsv.dc);
            } else {
                this.dc = new DungeonSaveLoadDCData();
            }

            if (dsv.dg != null) {
                this.dg = new DungeonSaveLoadDGData();
                this.dg.Set(dsv.dg);
            } else {
                this.dg = new DungeonSaveLoadDGData();
            }
        }
    }

    public void Set(DCData dcdata, DGData dgdata) {
        this.saveSwitch = 10;
        this.dc.Set(dcdata);
        this.dg.Set(dgdata);
    }

    public void Get(DCData dcdata, DGData dgdata) {
        this.dc.Get(dcdata);
        this.dg.Get(dgdata);
    }

    public void SaveSwitchClear() {
        this.saveSwitch = 0;
    }

    public bool CheckSaveData() {
        if (this.saveSwitch != 0)
            return true;
        else
            return false;
    }

    public void SaveSyncStart() {
        this.saveSwitch = 11;
    }

    public void SaveSyncEnd() {
        this.saveSwitch = 10;
    }

    /// <summary>
    /// Clears reserveUserItem only when gameDatas, its userData and that list all exist; otherwise
    /// it does nothing.
    /// </summary>
    private void ReserveUserItemCleanUp() {
        if (gameDatas.Instance != null && gameDatas.Instance.userData != null && gameDatas.Instance.userData.reserveUserItem != null) {
            gameDatas.Instance.userData.reserveUserItem.Clear();
        }
    }
}
