/*
 * Serializable bundle of the five option groups (default, adventure, audio, battle, dungeon). The
 * constructor creates each, so no group is null after construction.
 */
using UnityEngine;
using System;
using CoreSystem;

[Serializable]
public class OptionDataSet {
	public DefaultDataSet			defaultOption;
	public AvgOptionDataSet			avgOption;
	public AudioDataSet				audioOption;
	public BattleOptionDataSet		battleOption;
	public DungeonOptionDataSet     dungeonOption;

	public OptionDataSet() {
		defaultOption				= new DefaultDataSet();
		avgOption					= new AvgOptionDataSet();
		audioOption					= new AudioDataSet();
		battleOption				= new BattleOptionDataSet();
		dungeonOption               = new DungeonOptionDataSet();
	}
}
