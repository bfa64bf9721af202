/*
 * Defines the per-node data edited in the graph and the save record that follows a playthrough
 * across nodes. RootManagerDataNode describes one node: its scene, events, outgoing links and snap
 * setting. RootManagerSaveSet holds the current, next, previous, remembered and debug node ids,
 * the status, and the visited-node list.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace RootManagers{
	[Serializable]
	public class RootManagerSaveSet {
		public string NodeName;
		public int id;
		public int loadmode;
		public int status;
		public string loadSceneName;
		public string SaveName;
		public string SaveSubName;
		public string over;
		public int goNode;
		public int prevNode;
		public int snapNode;
		public int debug;
		public RootManagerSaveSet(){
			NodeName=string.Empty;
			id=0;
			loadmode=0;
			status=0;
			loadSceneName=string.Empty;
			SaveName=string.Empty;
			SaveSubName=string.Empty;
			over= string.Empty;
			// -1 marks goNode, prevNode, snapNode and debug as unset; RootManager resets debug to
			// -1 after a debug jump.
			goNode=-1;
			prevNode=-1;
            snapNode = -1;
			debug=-1;
			isNode=new List<int>();
			isNodes=new List<isNodeData>();
		}
		/// <summary>
		/// Ensures isNodes exists before RootManager.SetIsNode searches it.
		/// </summary>
		public void addInit(){
			if(isNodes==null){
				isNodes=new List<isNodeData>();
			}
		}
		public List<int> isNode;
		public List<isNodeData> isNodes;
		[Serializable]
		public class isNodeData{
			public int id;
			public int count;
			public isNodeData(int i){
				id=i;
				count=0;
			}
		}

	}
	[Serializable]
	public class RootManagerDataNode {
		public int id;
		public int group;
		public string Name;
		public List<OutNodes> outNode;
		/// <summary>
		/// Index into NodeEditData.saveTitle; 0 keeps the save name, except in debug mode 99, which
		/// always applies it.
		/// </summary>
		public int saveTitle;
		public string Tags;
		public string sceneName;
		public string sceneEvent;
		/// <summary>
		/// Index into NodeEditData.sceneTypes; a non-empty sceneName overrides that type's scene
		/// file.
		/// </summary>
		public int sceneType;
		public List<string> options;
		public List<string> sceneOptions;
		public string nodeEvent;
		public bool loadImage;
		public string loadImageFile;
		/// <summary>
		/// 1 remembers the previous node as a return point; 2 jumps back to that point.
		/// </summary>
		public int snapNode;
		public bool skipScreen;
		public string memo;

		public RootManagerDataNode(){
			id=0;
			group=0;
			Name=string.Empty;
			outNode=new List<OutNodes>();
			saveTitle=0;
			Tags=string.Empty;
			sceneEvent=string.Empty;
			sceneName=string.Empty;
			sceneType=0;
			options=new List<string>();
			sceneOptions=new List<string>();
			nodeEvent=string.Empty;
			loadImage=false;
			loadImageFile=string.Empty;
			snapNode=0;
			skipScreen=false;
			memo=string.Empty;
		}
		public RootManagerDataNode(int i){
			id=i;
			group=0;
			Name=string.Empty;
			outNode=new List<OutNodes>();
			saveTitle=0;
			Tags=string.Empty;
			sceneEvent=string.Empty;
			sceneName=string.Empty;
			sceneType=0;
			options=new List<string>();
			sceneOptions=new List<string>();
			nodeEvent=string.Empty;
			loadImage=false;
			loadImageFile=string.Empty;
			snapNode=0;
			skipScreen=false;
			memo=string.Empty;
		}
		/// <summary>
		/// Links and option lists are rebuilt with new objects, so adding or removing entries on
		/// the copy does not change the source.
		/// </summary>
		public RootManagerDataNode(RootManagerDataNode d){
			id=d.id;
			group=d.group;
			Name=d.Name;
			outNode=new List<OutNodes>();
			foreach(var o in d.outNode){
				outNode.Add(new OutNodes(o));
			}
			saveTitle=d.saveTitle;
			Tags=d.Tags;
			sceneEvent=d.sceneEvent;
			sceneName=d.sceneName;
			sceneType=d.sceneType;
			options=new List<string>();
			foreach(string s in d.options){
				options.Add(s);
			}
			sceneOptions=new List<string>();
			foreach(string s in d.sceneOptions){
				sceneOptions.Add(s);
			}
			nodeEvent=d.nodeEvent;
			loadImage=d.loadImage;
			loadImageFile=d.loadImageFile;
			snapNode=d.snapNode;
			skipScreen=d.skipScreen;
			memo=d.memo;
		}
		/// <summary>
		/// Returns the id of the first link with this name, or 0 if none. Example: links a→5 and
		/// b→8 with name "b" give 8.
		/// </summary>
		public int GetNodeId(string name){
			int n=outNode.FindIndex(a=>a.name==name);
			if(n!=-1){
				return outNode[n].id;
			}
			return 0;
		}
	}
}
