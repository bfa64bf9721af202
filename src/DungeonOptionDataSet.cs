/*
 * Holds two dungeon option flags, which both the constructor and ResetValue set to true.
 */
using System;
using UnityEngine;

[Serializable]
public class DungeonOptionDataSet : IOptionDataSetBase {
    public bool moveSpeed;
    public bool RootSearch;

    public DungeonOptionDataSet() {
        this.ResetValue();
    }

    public void ResetValue() {
        moveSpeed = true;
        RootSearch = true;
    }
}
