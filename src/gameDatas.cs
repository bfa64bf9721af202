/*
 * A lazily created singleton that manages saving and loading. It keeps system and option settings
 * in one file through sflg, keeps user progress in numbered slot files through flg, and loads
 * static data tables from streaming assets. Getting Instance runs the constructor, which builds
 * paths and reads version files, then runs gameDatasInit to load or create the system file and to
 * unpack default user state. Save methods pack the live objects into flg and then write it. Load
 * methods read a file into flg, unpack it back, turn off the adventure modes and reload the
 * RootManagerStart scene.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;
using MsgPack;
using LitJson;
using RootManagers;
using UIMod.Cache;


public class gameDatas {
	
	static gameDatas instance;

	public gameDatasData sflg;
	public gameDatasData tflg;
	public gameDatasData flg;

	public string dirName;
	public string fileName;
	private systemDataSet m_systemData;
	private OptionDataSet m_optoinData;
	private userDataSet m_userDataBackup;
	private userDataSet m_userData;
	public RootManagers.RootManagerSaveSet rootManagerSave;

	public systemDataSet systemData {
		get { return m_systemData; }
	}

	public OptionDataSet optoinData {
		get { return m_optoinData; }
	}

	public userDataSet userData {
		get { return m_userData; }
	}

	private Dictionary<string, object> m_extData;

	public Dictionary<string, object> extData {
		get { return m_extData; }
	}

	public userSavedataAttach savedataAttach;
	public AvgSystem.avgDataControlUser avgDataUser;

	public bool onLoaded = false;

	/// <summary>
	/// Slot threshold. saveUserDatas writes slot 0 and slots above this value without changing the
	/// current slot, and loadUserDatas records only slots below it as current.
	/// </summary>
	private int m_SaveDataAuto = 100;
	public DateTime startPlayTimes = DateTime.Now;
	/// <summary>
	/// Set from the save attachment's playTime on load, at the same moment startPlayTimes is reset
	/// to now.
	/// </summary>
	public long gamePlayTimes = 0;
	public string gameVersion;
	public string systemVersion;
	public string patchVersion;

	/// <summary>
	/// Scene stack with the newest name at index 0. SetScene inserts at the front and DelScene
	/// removes from the front.
	/// </summary>
	public List<string> stackScene = new List<string>();

	/// <summary>
	/// Pairs one slot's unpacked summary attachment with its stored image bytes, for slot listings.
	/// </summary>
	public class SaveLoadAttach {
		public userSavedataAttach datas;
		public byte[] image;
		public SaveLoadAttach(userSavedataAttach d,byte[] i) {
			datas = d;
			image = i;
		}
	}

	/// <summary>
	/// Filled by saveloadUserCheckAll with one entry per slot, null for an empty slot, so the index
	/// matches the slot number.
	/// </summary>
	public List<SaveLoadAttach> savedataList = new List<SaveLoadAttach>();

	public static gameDatas Instance {
		get {
			if (instance == null) {
				instance = new gameDatas();
				instance.gameDatasInit();
			}
			return instance;
		}
	}

	public gameDatas() {
		m_extData = new Dictionary<string, object>();
		// The save folder sits under local application data, grouped by the player-settings
		// company name. It is created here so that later writes find it.
		dirName = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData)+"/"+Application.companyName+"/Gears of Dragoon - Fragments of a New Era/SaveDatas";
		fileName = dirName + "/systemdata.dat";
		if (!System.IO.Directory.Exists(dirName))
			System.IO.Directory.CreateDirectory(dirName);

		sflg = new gameDatasData();
		tflg = new gameDatasData();
		flg = new gameDatasData();

		startPlayTimes = DateTime.Now;
		savedataList = new List<SaveLoadAttach>();

		stackScene = new List<string>();
		// A missing version file gives an empty string, which isPatch treats as no patch.
		gameVersion = LoadVersionFile("versiongame.txt");
		systemVersion = LoadVersionFile("versionsystem.txt");
		patchVersion = LoadVersionFile ("versionpatch.txt");

	}

	public string LoadVersionFile(string file) {
		string filepath = Application.streamingAssetsPath + "/"+file;
		if (File.Exists (filepath)) {
			return File.ReadAllText (filepath);
		}
		return string.Empty;
	}

	public bool isPatch() {
		return (patchVersion != string.Empty);
	}

	public void gameDatasInit() {
		// Outside play mode nothing is read or written, and the data sets stay null.
		if (Application.isPlaying == false)
		{
			return;
    	}

		// If the system file exists, both sets are unpacked from it. Otherwise defaults are packed
		// and written at once, so the file exists on the next start.
		if (File.Exists(fileName)) {
			sflg.loadData(fileName);
			m_systemData = sflg.GetPack<systemDataSet>();
			m_optoinData = sflg.GetPack<OptionDataSet>();
		} else {
			m_optoinData = new OptionDataSet();
			sflg.SetPack<OptionDataSet>(m_optoinData);
			m_systemData = new systemDataSet();
			sflg.SetPack<systemDataSet>(m_systemData);
			sflg.saveData(fileName);
		}

		// On first initialisation flg is still empty, so each GetPack or GetAttache creates and
		// stores a default object. The user data then runs its create, external-load, init and
		// reset hooks in that order.
		if (flg != null) {
			savedataAttach = flg.GetAttache<userSavedataAttach>();
			rootManagerSave = flg.GetPack<RootManagers.RootManagerSaveSet>();
			avgDataUser = flg.GetPack<AvgSystem.avgDataControlUser>();
			m_userData = flg.GetPack<userDataSet>();

			m_userData.OnCreateData();
			m_userData.OnExternalLoad(this);
			m_userData.OnInit();
			m_userData.OnDataReset();

		}

		saveSystemDatas();
	}


	public static gameDatas GetInstance() {
		if (instance == null) {
			instance = new gameDatas();
			instance.gameDatasInit();
		}
		return instance;
	}

	public void SetScene(string n) {
		stackScene.Insert(0,n);
	}

	public void DelScene() {
		stackScene.RemoveAt(0);
	}

	/// <summary>
	/// Returns the list that loadDataSet cached under the type's short name. It returns null if
	/// nothing was loaded, and the as-cast also returns null if a different list type sits under
	/// that name.
	/// </summary>
	public List<T> getExtData<T>() where T :class {
		string str = typeof(T).Name;
		if (m_extData.ContainsKey (str)) {
			return (m_extData[str] as List<T>);
		}

		return null;
	}

	/// <summary>
	/// Reads data/&lt;TypeName&gt;.bytes into m_extData once. Later calls for the same type name do
	/// nothing.
	/// </summary>
	public void loadDataSet<T>() where T :class {
		string str = typeof(T).Name;
		string fnamez = Application.streamingAssetsPath + "/data/"+str+".bytes";
		if (str != null) {
			if (m_extData.ContainsKey(str) == false) {
				List<T> tmp = binaryLoad.LoadFromBinaryFile<List<T>>(fnamez);
				m_extData[str] = tmp;
			}
		}
	}
	/// <summary>
	/// A static variant cached per Type in the Default store, so each T reads its file only on the
	/// first call.
	/// </summary>
	public static List<T> loadDataSetDynamicCached<T>() where T : class {
		var tag = typeof(T);
		List<T> data;
		if (!Default<Type, List<T>>.TryGetValue(tag, out data)) {
			data = loadDataSetDynamic<T>();
			Default<Type, List<T>>.Set(tag, data);
		}
		return data;
	}
	public static List<T> loadDataSetDynamic<T>() where T :class {
		return loadDataSetDynamic<T>(typeof(T).Name);
	}
	/// <summary>
	/// Has no cache, so every call deserialises the file again.
	/// </summary>
	public static List<T> loadDataSetDynamic<T>(string nm) where T :class {
		string fnamez = Application.streamingAssetsPath + "/data/"+nm+".bytes";
		if (nm != null) {
			return (binaryLoad.LoadFromBinaryFile<List<T>>(fnamez));
		}

		return null;
	}

	/// <summary>
	/// Parses a JSON array from the Resources text asset named after the type. It returns null when
	/// there is no such asset.
	/// </summary>
	public List<T> loadJsonDataSets<T>() where T :class {
		string fnam = typeof(T).Name;
		if (fnam != null) {
			TextAsset ta = (TextAsset)Resources.Load (fnam);
			if (ta != null) {
				return LitJson.JsonMapper.ToObject<List<T>>(ta.text);
			}
		}

		return null;
	}

	public void SetUserData(userDataSet ud) {
		m_userData = ud;
	}
		

	/// <summary>
	/// Repacks the live system and option objects before writing, so changes made through the
	/// getters are kept.
	/// </summary>
	public void saveSystemDatas() {
		sflg.SetPack<systemDataSet>(m_systemData);
		sflg.SetPack<OptionDataSet>(m_optoinData);
		sflg.saveData(fileName);
	}

	public void init() {
	}

	public void snapUserSavedatas() {
	}

	/// <summary>
	/// Writes the starting user state to streaming assets with the root manager id set to 1.
	/// loadUserDatas with sp true reads this file back.
	/// </summary>
	public void saveInitUserDatas(int n) {
		savedataAttach.setData(this,true);
		rootManagerSave.id = 1;
		flg.SetPack<userDataSet>(m_userData);
		flg.SetPack<RootManagers.RootManagerSaveSet>(rootManagerSave);
		flg.SetPack<AvgSystem.avgDataControlUser>(avgDataUser);
		flg.SetAttache(savedataAttach);

		string fname = Application.streamingAssetsPath + "/userdata" + n.ToString () + ".dat";

		flg.saveData(fname);
	}

	public void saveUserDatasCall(int n) {
		// Uses the bundled autosave image for slot n as the screenshot. After saving it refreshes
		// that slot in the listing and rewrites the system file, so a changed current slot is
		// kept.
		TextAsset textAsset = binaryLoad.Load<TextAsset> ("icons/autosaveImage_" + n.ToString () + ".jpg.bytes");
		saveUserDatas(n,textAsset.bytes);
		saveloadUserCheckAdd(n);
		saveSystemDatas();
	}

	public void saveUserDatas(int n, Texture2D sp) {
		byte[] b = null;
		if (sp != null) {
			b = sp.EncodeToJPG();
		}
		saveUserDatas(n, b);
	}

	public void saveUserDatas(int n, byte[] sp) {
		// The attachment is refreshed first, then every object is packed into flg, so the single
		// write captures them together.
		savedataAttach.setData(this,false);
		flg.SetPack<userDataSet>(m_userData);
		flg.SetPack<RootManagers.RootManagerSaveSet>(rootManagerSave);
		flg.SetPack<AvgSystem.avgDataControlUser>(avgDataUser);
		flg.SetAttache(savedataAttach);

		// A null image leaves flg.image unchanged, so the previous screenshot is written with this
		// slot.
		if (sp != null) {
			flg.image = sp;
		}

		// For example, n = 0 or n = 101 writes userdata0.dat or userdata101.dat and leaves the
		// current slot alone. n = 5 makes slot 5 both current and newest and writes userdata5.dat.
		if (n > m_SaveDataAuto || n == 0) {
			//オートセーブ含む
			string fname = dirName + "/userdata" + n.ToString () + ".dat";
			flg.saveData (fname);
		} else {
			systemData.currentUserNo = n;
			systemData.currentUserName = dirName + "/userdata" + systemData.currentUserNo.ToString () + ".dat";
			systemData.newUserNo = systemData.currentUserNo;
			flg.saveData (systemData.currentUserName);
		}
	}

	public Sprite loadSaveSnapImage(int n,int w, int h) {
		string fname = dirName + "/userdata" + n.ToString () + ".jpg";
		if (File.Exists (fname)) {
			byte[] b = File.ReadAllBytes(fname);
			Texture2D nt = new Texture2D(w,h);
			nt.LoadImage(b);
			Sprite sp = Sprite.Create (nt, new Rect (0, 0, w, h), new Vector2 (0x00, 0x0));
			return sp;
		}
		return null;
	}

	public void loadUserDatas(int n, bool sp) {
		string fname;
		// sp false reads a player slot from the save folder. sp true reads the bundled starting
		// data from streaming assets and forces the root manager id to 1.
		if (sp == false) {
			fname = dirName + "/userdata" + n.ToString () + ".dat";
		} else {
			fname = Application.streamingAssetsPath + "/userdata" + n.ToString () + ".dat";
		}

		if (File.Exists (fname)) {
			if (n < m_SaveDataAuto) {
				m_systemData.currentUserNo = n;
				m_systemData.currentUserName = fname;
			}
			flg.loadData(fname);

			m_userData = flg.GetPack<userDataSet>();
			rootManagerSave = flg.GetPack<RootManagers.RootManagerSaveSet>();

			if (sp == true) {
				rootManagerSave.id = 1;
			}

			avgDataUser = flg.GetPack<AvgSystem.avgDataControlUser>();
			savedataAttach = flg.GetAttache<userSavedataAttach>();

			// The session timer restarts and the accumulated play time comes from the save's
			// attachment.
			startPlayTimes = DateTime.Now;
			gamePlayTimes = savedataAttach.playTime;

			// Auto, skip and recollection modes are turned off so a loaded game starts in normal
			// play.
			AvgSystem.AvgDataControl.autoMode = false;
			AvgSystem.AvgDataControl.skipMode = false;
			AvgSystem.AvgDataControl.sceneRecollectionMode = false;

			m_userData.OnUpdate();
		}
	}

	/// <summary>
	/// Packs the live state into flg, then snapshots flg's dictionary into its in-memory backup.
	/// loadUserDatasRestor returns to this snapshot.
	/// </summary>
	public void SetFlgStor() {
		flg.SetPack<userDataSet>(m_userData);
		flg.SetPack<RootManagers.RootManagerSaveSet>(rootManagerSave);
		flg.SetPack<AvgSystem.avgDataControlUser>(avgDataUser);
		flg.Stor();
	}

	/// <summary>
	/// Stores cloned objects instead of packed bytes and adds a newsavedata key. RecallProcess
	/// checks that key to choose loadUserDatasRestorP.
	/// </summary>
	public void SetFlgStorP() {
		flg.SetData("newsavedata","new") ;
		flg.SetCopy<userDataSet>(m_userData);
		flg.SetCopy<RootManagers.RootManagerSaveSet>(rootManagerSave);
		flg.SetCopy<AvgSystem.avgDataControlUser>(avgDataUser);
		flg.Stor();
	}

	/// <summary>
	/// Replaces flg's dictionary with the last snapshot, then unpacks the three objects from it.
	/// </summary>
	public void loadUserDatasRestor() {
		flg.Restor ();
		m_userData = flg.GetPack<userDataSet>();
		rootManagerSave = flg.GetPack<RootManagers.RootManagerSaveSet>();
		avgDataUser = flg.GetPack<AvgSystem.avgDataControlUser>();

		AvgSystem.AvgDataControl.autoMode = false;
		AvgSystem.AvgDataControl.skipMode = false;
		AvgSystem.AvgDataControl.sceneRecollectionMode = false;

		m_userData.OnRestor();
	}

	/// <summary>
	/// Counterpart of SetFlgStorP. It reads the objects back through GetCopy instead of unpacking
	/// bytes.
	/// </summary>
	public void loadUserDatasRestorP() {
		flg.Restor ();
		m_userData = flg.GetCopy<userDataSet>();
		rootManagerSave = flg.GetCopy<RootManagers.RootManagerSaveSet>();
		avgDataUser = flg.GetCopy<AvgSystem.avgDataControlUser>();

		AvgSystem.AvgDataControl.autoMode = false;
		AvgSystem.AvgDataControl.skipMode = false;
		AvgSystem.AvgDataControl.sceneRecollectionMode = false;

		m_userData.OnRestor();
	}
	/// <summary>
	/// Picks the file the same way as loadUserDatas but reads the three objects as JSON strings
	/// stored under their type names. It leaves play time and the adventure modes unchanged.
	/// </summary>
	public void loadUserDatasJson(int n, bool sp) {
		string fname;
		if (sp == false) {
			fname = dirName + "/userdata" + n.ToString () + ".dat";
		} else {
			fname = Application.streamingAssetsPath + "/userdata" + n.ToString () + ".dat";
		}

		if (File.Exists (fname)) {
			if (n < m_SaveDataAuto) {
				m_systemData.currentUserNo = n;
				m_systemData.currentUserName = fname;
			}
			flg.loadData(fname);
			m_userData = flg.GetJson<userDataSet>();
			rootManagerSave = flg.GetJson<RootManagers.RootManagerSaveSet>();
			avgDataUser = flg.GetJson<AvgSystem.avgDataControlUser>();
			savedataAttach = flg.GetAttache<userSavedataAttach>();
		}

	}

	public void deleteSaveUserDatas(int n) {
		string fname;
		fname = dirName + "/userdata" + n.ToString () + ".dat";

		if (File.Exists (fname)) {
			File.Delete (fname);
		}
	}

	/// <summary>
	/// Scans slots 0 to 149 with one reused reader and adds one entry per slot.
	/// </summary>
	public void saveloadUserCheckAll() {

		savedataList.Clear ();

		gameDatasData sf = new gameDatasData ();
		string fname;
		for (int i = 0; i < 150; i++) {
			fname = dirName + "/userdata" + i.ToString () + ".dat";
			if (File.Exists (fname)) {
				sf.loadData (fname);
				savedataList.Add(new SaveLoadAttach(sf.GetAttache<userSavedataAttach>(),sf.image));
			} else {
				savedataList.Add(null);
			}
		}
	}

	/// <summary>
	/// Refreshes slot i from what flg holds after a save. It is skipped while the listing is still
	/// empty.
	/// </summary>
	public void saveloadUserCheckAdd(int i) {
		if (savedataList.Count != 0) {
			savedataList[i] = new SaveLoadAttach (flg.GetAttache<userSavedataAttach> (), flg.image);
		}
	}

	/// <summary>
	/// Reads one slot's summary and image without touching flg. It returns null when the file is
	/// missing.
	/// </summary>
	public SaveLoadAttach saveloadUserCheckSingle(int i) {

		gameDatasData sf = new gameDatasData ();
		string fname;
		fname = dirName + "/userdata" + i.ToString () + ".dat";
		if (File.Exists (fname)) {
			sf.loadData (fname);
			return new SaveLoadAttach(sf.GetAttache<userSavedataAttach>(),sf.image);
		}
		return null;
	}

	/// <summary>
	/// One page of the listing. Entry 0 is always slot 0, followed by ie slots starting at ib*ie+1.
	/// For example, ib = 2 and ie = 10 reads slots 21 to 30, giving 11 entries.
	/// </summary>
	public List<SaveLoadAttach> saveloadUserCheck(int ib, int ie) {

		string fname= string.Empty;

		List<SaveLoadAttach> saveList = new List<SaveLoadAttach> ();

		gameDatasData sf = new gameDatasData ();

		fname = dirName + "/userdata0.dat";
		if (File.Exists (fname)) {
			sf.loadData (fname);
			saveList.Add(new SaveLoadAttach(sf.GetAttache<userSavedataAttach>(),sf.image));
		} else {
			saveList.Add(null);
		}

		for (int i = ib*ie; i < ib*ie+ie; i++) {
			fname = dirName + "/userdata" + (i+1).ToString () + ".dat";
			if (File.Exists (fname)) {
				sf.loadData (fname);
				saveList.Add(new SaveLoadAttach(sf.GetAttache<userSavedataAttach>(),sf.image));
			} else {
				saveList.Add(null);
			}
		}
		return saveList;
	}

	/// <summary>
	/// Loads a player slot, sets onLoaded, resets modals and restarts through the RootManagerStart
	/// scene. loadProcessStart does the same from the bundled starting data.
	/// </summary>
	public void loadProcess(int n) {
		loadUserDatas(n,false);

		onLoaded = true;

		CoreModal.resetModal();

		Application.LoadLevel ("RootManagerStart");
	}

	public void loadProcessStart(int n) {
		loadUserDatas (n, true);

		onLoaded = true;

		CoreModal.resetModal();
		Application.LoadLevel ("RootManagerStart");
	}

	public void RecallProcess() {
		// A newsavedata key marks a snapshot taken by SetFlgStorP, so the clone-based restore is
		// used.
		if (flg.GetString ("newsavedata") != null) {
			loadUserDatasRestorP ();
		} else {
			loadUserDatasRestor ();
		}
		onLoaded = true;

		CoreModal.resetModal();

		Application.LoadLevel ("RootManagerStart");
	}
}
