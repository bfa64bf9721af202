/*
 * Drives play through a graph of story nodes, one scene load per step. Each RootManager runs once
 * in Start. It reads the current node id from the shared save record in gameDatas and looks that
 * node up in the NodeEditData asset. Its inspector mode then decides the action: 0 starts a node,
 * 1 enters it and either loads its scene or skips on, 2 leaves it, and 99 jumps to a debug node.
 * Moving to another node means writing the new id into the save record and reloading the
 * RootManagerStart scene, so the save record carries the state between steps.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

namespace RootManagers{
	public class RootManager : MonoBehaviour {
		/// <summary>
		/// Loaded once from Resources and kept in a static field, like the two event dispatchers,
		/// so later scene loads reuse the same objects.
		/// </summary>
		static NodeEditData m_nodedatas=null;
		public static NodeEditData nodedatas{get{return m_nodedatas;}}
		public static defaultNodeEventClass nodeEvent{get{return m_nodeEvent;}}
		public static defaultRootClass sceneEvent{get{return m_sceneEvent;}}
		/// <summary>
		/// Set per instance in the inspector; selects the branch taken in Start.
		/// </summary>
		public int mode;
		public static bool isStart=false;
		public static Vector2 nodeRect=new Vector2(130,20);
        public static float nodeRectPar=1;
		gameDatas m_gdata;
		RootManagerSaveSet m_rmsav;
		[SerializeField]Image m_CanvasImage;
		[SerializeField]Image m_progressBar;
		static defaultNodeEventClass m_nodeEvent;
		static defaultRootClass m_sceneEvent;
		// Use this for initialization
		void Start(){
			isStart=true;
			if(m_nodedatas==null){
				m_nodedatas=Resources.Load<NodeEditData>("NodeEditData");
			}
			m_gdata=gameDatas.Instance;
			m_rmsav=m_gdata.rootManagerSave;
			if(m_nodeEvent==null){
				m_nodeEvent=new defaultNodeEventClass();
			}
			if(m_sceneEvent==null){
				m_sceneEvent=new defaultRootClass();
			}
			// The node for the id stored in the save record; its data drives every branch below.
			RootManagerDataNode d=m_nodedatas.findNodes(m_rmsav.id).data;
			// The loading image is hidden first and shown again only when the node asks for it.
			if(m_CanvasImage!=null){
				m_CanvasImage.gameObject.SetActive(false);
			}
			if(d==null)return;
			switch(mode){
			case 0:
				if(d.loadImage && m_CanvasImage!=null){
					m_CanvasImage.gameObject.SetActive(true);
					if(m_CanvasImage!=null && d.loadImageFile!=string.Empty){
						m_CanvasImage.GetComponent<Image>().sprite=binaryLoad.Load<Sprite>(d.loadImageFile);
					}
				}
				gameDatas.Instance.saveloadUserCheckAll();
				SetIsNode();
				// status records progress: 1 while the Init event runs and 2 after it. Mode 1 sets
				// 3 to 6, and mode 2 sets 5 or 6.
				m_rmsav.status=1;
				m_rmsav.NodeName=d.Name;
				m_rmsav.loadSceneName=d.sceneName;
				// A saveTitle of 0 keeps the current save name; other values index
				// NodeEditData.saveTitle.
				if(d.saveTitle!=0)m_rmsav.SaveName=RootManager.nodedatas.saveTitle[d.saveTitle];
				m_nodeEvent.callFunction(d.nodeEvent,new object[]{m_rmsav,d,coreEventClassBase.EventType.Init});
				m_rmsav.status=2;
				if(m_rmsav.loadSceneName!=string.Empty){
					StartCoroutine(loadStart());
				}
                // Starting resets history: prevNode becomes 0 and no return node is remembered.
                m_rmsav.prevNode=0;
                m_rmsav.snapNode=-1;
				break;
			case 1:
				// Audio from the previous node is stopped before the new one is entered.
				CoreSystem.SoundManager5.Instance.StopBgmFadeCut();
				CoreSystem.SoundManager5.Instance.StopSoundAll();
				if(d.loadImage && m_CanvasImage!=null){
					m_CanvasImage.gameObject.SetActive(true);
					if(m_CanvasImage!=null && d.loadImageFile!=string.Empty){
						m_CanvasImage.GetComponent<Image>().sprite=binaryLoad.Load<Sprite>(d.loadImageFile);
					}
				}
				SetIsNode();
				m_rmsav.status=3;
				if(d.saveTitle!=0)m_rmsav.SaveName=RootManager.nodedatas.saveTitle[d.saveTitle];
				m_rmsav.NodeName=d.Name;
				if(d.outNode.Count>0)m_rmsav.goNode=d.outNode[0].id;
                // snapNode 2 returns to the node remembered by an earlier snapNode 1 node. The
                // Post event runs and the remembered id becomes current, without loading this
                // node's scene.
                if (d.snapNode == 2)
                {
                    m_nodeEvent.callFunction(d.nodeEvent, new object[] { m_rmsav, d, coreEventClassBase.EventType.Post });
                    m_rmsav.prevNode = m_rmsav.id;
                    m_rmsav.id = m_rmsav.snapNode;
                    Application.LoadLevel("RootManagerStart");

                }
                else
                {
                    if (d.outNode.Count > 0) m_rmsav.goNode = d.outNode[0].id;
                    // snapNode 1 remembers the node we came from, so a later snapNode 2 node can
                    // come back to it.
                    if (d.snapNode == 1) m_rmsav.snapNode = m_rmsav.prevNode;
                    bool sk = d.skipScreen;
                    // The Pre event runs only when gameDatas.onLoaded is false; a positive return
                    // skips this node's scene.
                    if (!m_gdata.onLoaded)
                    {
                        if (m_nodeEvent.callFunction(d.nodeEvent, new object[] { m_rmsav, d, coreEventClassBase.EventType.Pre }) > 0)
                            sk = true;
                    }
                    // The scene comes from the node's scene type unless the node names its own;
                    // with neither, the node is skipped.
                    m_rmsav.loadSceneName = RootManager.nodedatas.sceneTypes[d.sceneType].Files;
                    if (d.sceneName != string.Empty) m_rmsav.loadSceneName = d.sceneName;
                    if (m_rmsav.loadSceneName == string.Empty)
                        sk = true;
                    if (!sk)
                    {
                        // The scene type's event can also skip loading by returning a positive
                        // value.
                        if (m_sceneEvent.callFunction(RootManager.nodedatas.sceneTypes[d.sceneType].Events, new object[] { m_rmsav, d, coreEventClassBase.EventType.Scene }) > 0)
                        {
                            sk = true;
                        }
                    }
                    if (!sk)
                    {
                        m_rmsav.status = 4;
                        m_gdata.onLoaded = false;
                        StartCoroutine(loadStart());
                    }
                    else
                    {
                        // Skipping advances along the first outgoing link. An id of 0 or less
                        // there stops instead, leaving status 6.
                        if (d.outNode.Count > 0 && d.outNode[0].id > 0)
                        {
                            m_gdata.onLoaded = false;
                            m_rmsav.status = 5;
                            m_nodeEvent.callFunction(d.nodeEvent, new object[] { m_rmsav, d, coreEventClassBase.EventType.Post });
                            // A link name set by nextRootNode overrides the first link. Example:
                            // over "b", with a link named b of id 9, makes 9 the next id; if no
                            // link matches, GetNodeId gives 0. over is cleared so it applies to
                            // one step only.
                            if (m_rmsav.over != string.Empty)
                            {
                                m_rmsav.goNode = d.GetNodeId(m_rmsav.over);
                            }
                            m_rmsav.over = string.Empty;
                            m_rmsav.prevNode = m_rmsav.id;
                            m_rmsav.id = m_rmsav.goNode;
                            Application.LoadLevel("RootManagerStart");
                        }
                        else
                        {
                            m_gdata.onLoaded = false;
                            m_rmsav.status = 6;
                        }
                    }

                }
				break;
			case 2:
				// Leaves the current node: system data is saved, then the same advance as the skip
				// path of mode 1 runs, with the same over handling.
				gameDatas.Instance.saveSystemDatas();
				if(d.outNode.Count>0 && d.outNode[0].id>0){
					m_rmsav.status=5;
					m_rmsav.goNode=d.outNode[0].id;
					m_nodeEvent.callFunction(d.nodeEvent,new object[]{m_rmsav,d,coreEventClassBase.EventType.Post});
					if(m_rmsav.over!=string.Empty){
						m_rmsav.goNode=d.GetNodeId(m_rmsav.over);
					}
					m_rmsav.over=string.Empty;
					m_rmsav.prevNode=m_rmsav.id;
					m_rmsav.id=m_rmsav.goNode;
					Application.LoadLevel("RootManagerStart");
				}else{
					m_rmsav.status=6;
				}
				break;
			// Debug jump: the End event runs, the stored debug id becomes current, and debug is
			// reset to -1 so the jump happens once.
			case 99:
				m_rmsav.status=1;
				m_rmsav.NodeName=d.Name;
				m_rmsav.loadSceneName=d.sceneName;
				m_rmsav.SaveName=RootManager.nodedatas.saveTitle[d.saveTitle];
				m_nodeEvent.callFunction(d.nodeEvent,new object[]{m_rmsav,d,coreEventClassBase.EventType.End});
				m_rmsav.id=m_rmsav.debug;
				m_rmsav.debug=-1;
				Application.LoadLevel("RootManagerStart");
				break;
			}

		}
		/// <summary>
		/// Loads the node's scene without activating it. Unity holds progress at 0.9 until
		/// activation is allowed, so the loop feeds the progress bar up to that point. It then
		/// waits a settings-scaled delay before switching.
		/// </summary>
		IEnumerator loadStart(){
			AsyncOperation async=Application.LoadLevelAsync(m_rmsav.loadSceneName);
			async.allowSceneActivation=false;
			while (async.progress < 0.9f) {
				if(m_progressBar!=null){
					m_progressBar.fillAmount=async.progress;
				}
				yield return new WaitForEndOfFrame();
			}
			yield return new WaitForSeconds(UIMod.Settings.Instance.Duration(1f));
			async.allowSceneActivation = true;
			yield return null;
		}
		// Update is called once per frame
		void Update () {
		}
		/// <summary>
		/// Adds the current node id to isNodes once; later visits find it and add nothing.
		/// CheckIsNode reads the same list.
		/// </summary>
		public void SetIsNode(){
			m_rmsav.addInit();
			if(m_rmsav.isNodes.Find(a=>a.id==m_rmsav.id)==null){
				m_rmsav.isNodes.Add(new RootManagerSaveSet.isNodeData(m_rmsav.id));
			}
		}
		public bool CheckIsNode(int i){
			return m_rmsav.isNodes.Find(a=>a.id==i)!=null;
		}
		/// <summary>
		/// Loads the RootManagerEnd scene; the save record still holds the current node id.
		/// </summary>
		public static void goRootNode(){
			Application.LoadLevel("RootManagerEnd");
		}
		/// <summary>
		/// Stores a link name for the next advance; Start reads and clears it when the current node
		/// is left.
		/// </summary>
		public static void nextRootNode(string n){
			gameDatas.Instance.rootManagerSave.over=n;
		}
	}
}
