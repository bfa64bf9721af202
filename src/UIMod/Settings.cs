/*
 * Holds the mod's options as a lazily created singleton backed by ui-mod.ini. The field
 * initialisers are the defaults. The constructor loads the file over them, passing each current
 * value as the fallback for its key, and writes the file when it did not exist. Save pushes the
 * stored options into the ini and writes it once. The minimap size is clamped only when loading.
 */
using System.IO;
using UnityEngine;

namespace UIMod {
	public class Settings {
		public static Settings Instance {
			get {
				if (instance == null) {
					instance = new Settings();
				}
				return instance;
			}
		}

		public bool RotateMovementKeys = true;
		public float UIAnimationSpeed = 0.1f;
		public bool AlternateVNKeys = true;
		public bool AutoOpenMiniMap = true;
		public KeyCode KeyMiniMap = KeyCode.M;
		public KeyCode KeyMiniMapTransparencyDecrease = KeyCode.LeftBracket;
		public KeyCode KeyMiniMapTransparencyIncrease = KeyCode.RightBracket;
		public float MiniMapTransparency = 0.75f;
		public float MiniMapWidth = 320;
		public float MiniMapHeight = 180;

		public KeyCode KeySave = KeyCode.F3;
		public KeyCode KeyLoad = KeyCode.F4;
		public KeyCode KeyIncreaseSpeed = KeyCode.KeypadPlus;
		public KeyCode KeyDecreaseSpeed = KeyCode.KeypadMinus;
		public KeyCode KeyResetSpeed = KeyCode.KeypadMultiply;

		public bool DialogBold;
		public bool Optimization;
		public bool Caching;

		public Vector2 MiniMapSize {
			// A new vector is built on each read, so it always reflects the current width and
			// height.
			get { return new Vector2(MiniMapWidth, MiniMapHeight); }
		}

		public Settings() {
			// The parent of Application.dataPath is the folder holding the game's data folder, so
			// the file sits beside it.
			string iniPath = Path.Combine(Path.GetDirectoryName(Application.dataPath), "ui-mod.ini");
			ini = new IniFile(iniPath);
			Load();
			// When there is no file yet, one is written containing the defaults just loaded.
			if (!ini.Exists) {
				Save();
			}
		}

		public void Load() {
			RotateMovementKeys = ini.GetBool("RotateMovementKeys", RotateMovementKeys);
			UIAnimationSpeed = ini.GetFloat("UIAnimationSpeed", UIAnimationSpeed);
			AlternateVNKeys = ini.GetBool("AlternateVNKeys", AlternateVNKeys);
			DialogBold = ini.GetBool("DialogBold", DialogBold);
			Optimization = ini.GetBool("Optimization", Optimization);
			AutoOpenMiniMap = ini.GetBool("AutoOpenMiniMap", AutoOpenMiniMap);
			// The limits are 100 to 800 for width and 100 to 575 for height. A stored 1000 loads
			// as 800, and that clamped value only reaches the file on a later Save.
			MiniMapWidth = Mathf.Clamp(ini.GetFloat("MiniMapWidth", MiniMapWidth), 100, 800);
			MiniMapHeight = Mathf.Clamp(ini.GetFloat("MiniMapHeight", MiniMapHeight), 100, 575);
			MiniMapTransparency = ini.GetFloat("MiniMapTransparency", MiniMapTransparency);
			KeyMiniMap = ini.GetEnum("KeyMiniMap", KeyMiniMap);
			KeyMiniMapTransparencyDecrease = ini.GetEnum("KeyMiniMapTransparencyDecrease", KeyMiniMapTransparencyDecrease);
			KeyMiniMapTransparencyIncrease = ini.GetEnum("KeyMiniMapTransparencyIncrease", KeyMiniMapTransparencyIncrease);
			KeySave = ini.GetEnum("KeySave", KeySave);
			KeyLoad = ini.GetEnum("KeyLoad", KeyLoad);
			KeyIncreaseSpeed = ini.GetEnum("KeyIncreaseSpeed", KeyIncreaseSpeed);
			KeyDecreaseSpeed = ini.GetEnum("KeyDecreaseSpeed", KeyDecreaseSpeed);
			KeyResetSpeed = ini.GetEnum("KeyResetSpeed", KeyResetSpeed);
		}

		/// <summary>
		/// Each Set only changes the in-memory ini, and the final ini.Save writes them together.
		/// </summary>
		public void Save() {
			ini.Set("RotateMovementKeys", RotateMovementKeys);
			ini.Set("UIAnimationSpeed", UIAnimationSpeed);
			ini.Set("AlternateVNKeys", AlternateVNKeys);
			ini.Set("Optimization", Optimization);
			ini.Set("DialogBold", DialogBold);
			ini.Set("AutoOpenMiniMap", AutoOpenMiniMap);
			ini.Set("MiniMapWidth", MiniMapWidth);
			ini.Set("MiniMapHeight", MiniMapHeight);
			ini.Set("MiniMapTransparency", MiniMapTransparency);
			ini.Set("KeyMiniMap", KeyMiniMap);
			ini.Set("KeyMiniMapTransparencyDecrease", KeyMiniMapTransparencyDecrease);
			ini.Set("KeyMiniMapTransparencyIncrease", KeyMiniMapTransparencyIncrease);
			ini.Set("KeySave", KeySave);
			ini.Set("KeyLoad", KeyLoad);
			ini.Set("KeyIncreaseSpeed", KeyIncreaseSpeed);
			ini.Set("KeyDecreaseSpeed", KeyDecreaseSpeed);
			ini.Set("KeyResetSpeed", KeyResetSpeed);
			ini.Save();
		}

		/// <summary>
		/// This scales a base duration by UIAnimationSpeed, so the default 0.1 turns 2 into 0.2.
		/// </summary>
		public float Duration(float current) {
			return current * UIAnimationSpeed;
		}

		private static Settings instance;
		private IniFile ini;
	}
}
