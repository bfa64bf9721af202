/*
 * Holds the editable node graph as a ScriptableObject and converts it to and from
 * NodeEditDataSave, a plain serializable snapshot. nodeCreate takes ids from idcounter. The
 * snapshot keeps idcounter, so ids stay unique after a restore. Lookups by id go through
 * findNodes.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace RootManagers{
	[Serializable]
	public class NodeEditData:ScriptableObject{
		public Node selection;
		public Node tagetSelection;
		public int connecting;
		public int idcounter;
		/// <summary>
		/// Palette of 19 colors, starting with white.
		/// </summary>
		public Color[] groupColors= new Color[]{
			Color.white					,new Color(0.5f,0.5f,1f)	,new Color(0.8f,0.5f,1f)	,new Color(0.5f,0.8f,1f)	,new Color(0.8f,0.8f,1f)
			,new Color(1f,0.5f,0.5f)	,new Color(1f,0.8f,0.5f)	,new Color(1f,0.5f,0.8f)	,new Color(1f,0.8f,0.8f)	,new Color(0.5f,1f,0.5f)
			,new Color(0.8f,1f,0.5f)	,new Color(0.5f,1f,0.8f)	,new Color(0.8f,1f,0.8f)	,new Color(0.5f,1f,1f)		,new Color(0.8f,1f,1f)
			,new Color(1f,0.5f,1f)		,new Color(1f,0.8f,1f)		,new Color(1f,1f,0.5f)		,new Color(1f,1f,0.8f)
		};
		public List<Node> nodes;
		public List<string> saveTitle;
		public List<NodeType> sceneTypes;
		public List<string> selectNames;
		public List<string> eventClass;
		public bool viewMemo;
		static NodeEditData m_instance=null;
		public static NodeEditData Instance{get{return m_instance;}}
		/// <summary>
		/// Each construction replaces the static Instance with the newest object.
		/// </summary>
		public NodeEditData(){
			selection=null;
			tagetSelection=null;
			connecting=-1;
			idcounter=0;
			nodes=new List<Node>();
			saveTitle=new List<string>();
			sceneTypes=new List<NodeType>();
			selectNames=new List<string>();
			eventClass=new List<string>();
			m_instance=this;
		}
		/// <summary>
		/// Linear search on data.id; returns null when no node has that id.
		/// </summary>
		public Node findNodes(int id){
			int i=nodes.FindIndex(a=>a.data.id==id);
			if(i!=-1)return nodes[i];
			return null;
		}
		/// <summary>
		/// The new node takes the current idcounter, which then advances, so ids run 0, 1, 2… and
		/// are not reused after deletion.
		/// </summary>
		public Node nodeCreate(float x,float y,string nm){
			RootManagerDataNode n=new RootManagerDataNode(idcounter);
			n.Name=nm;
			Node no=new Node(x,y,n);
			nodes.Add(no);
			idcounter++;
			return no;
		}
		/// <summary>
		/// Each node in the list, including the one removed, gets delTargets(ts) before removal; a
		/// node not in the list is ignored.
		/// </summary>
		public void nodeDelete(Node ts){
			int i=nodes.FindIndex(n=>n==ts);
			if(i!=-1){
				foreach(var n in nodes){
					n.delTargets(ts);
				}
				nodes.RemoveAt(i);
			}
		}
		[Serializable]
		public class NodeType{
			public string Types;
			public string Events;
			public string Files;
			public NodeType(){
				Types=string.Empty;
				Events=string.Empty;
				Files=string.Empty;
			}
			public NodeType(NodeType d){
				Types=d.Types;
				Events=d.Events;
				Files=d.Files;
			}
		}
	}
	[Serializable]
	public class NodeEditDataSave{
		/// <summary>
		/// Keeps the node's data object by reference, not a copy.
		/// </summary>
		public class nodesave{
			public Vector2Serializer position;
			public RootManagerDataNode data;
			public nodesave(){
				position=null;
				data=null;
			}
			public nodesave(Node n){
				position=n.position;
				data=n.data;
			}
		}
		public int idcounter;
		public List<nodesave> nodes;
		public List<string> saveTitle;
		public List<NodeEditData.NodeType> sceneTypes;
		public List<string> eventClass;
		public NodeEditDataSave(){
			nodes=new List<nodesave>();
			saveTitle=new List<string>();
			sceneTypes=new List<NodeEditData.NodeType>();
			eventClass=new List<string>();
		}
		public NodeEditDataSave(NodeEditData d){
			idcounter=d.idcounter;
			nodes=new List<nodesave>();
			foreach(var nod in d.nodes){
				nodes.Add(new nodesave(nod));
			}
			saveTitle=new List<string>();
			saveTitle.AddRange(d.saveTitle);
			sceneTypes=new List<NodeEditData.NodeType>();
			foreach(var t in d.sceneTypes){
				sceneTypes.Add(new NodeEditData.NodeType(t));
			}
			eventClass=new List<string>();
			eventClass.AddRange(d.eventClass);
		}
		/// <summary>
		/// Rebuilds d from the snapshot. Nodes become new Node objects at the saved positions but
		/// share the saved data objects, while lists and scene types are copied. selection,
		/// selectNames and viewMemo are left untouched.
		/// </summary>
		public void set(NodeEditData d){
			d.idcounter=idcounter;
			d.nodes=new List<Node>();
			foreach(var n in nodes){
				d.nodes.Add(new Node(n.position.x,n.position.y,n.data));
			}
			d.saveTitle=new List<string>();
			d.saveTitle.AddRange(saveTitle);
			d.sceneTypes=new List<NodeEditData.NodeType>();
			foreach(var t in sceneTypes){
				d.sceneTypes.Add(new NodeEditData.NodeType(t));
			}
			d.eventClass=new List<string>();
			d.eventClass.AddRange(eventClass);
		}
	}
}
