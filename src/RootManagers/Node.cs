/*
 * Editor graph node with a serializable position and data whose outNode slots link to other nodes
 * by id, resolved through the shared NodeEditData instance; rect helpers place a head box and slot
 * rows.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using UnityEngine;

namespace RootManagers
{
	[System.Serializable]
	public class Node
	{
		public Vector2Serializer position;
		public RootManagerDataNode data;

		private NodeEditData m_owner{get{return	NodeEditData.Instance;}}
		public UnityEngine.Vector2 Position
		{
			get
			{
				return position.toVector2();
			}
			set
			{
				position = new Vector2Serializer(value);
			}
		}
		public ReadOnlyCollection<Node> Targets
		{
			get
			{
				List<Node> ret = new List<Node>();

				// Each slot's id is looked up in order, so empty slots still add an entry.
				foreach(OutNodes d in data.outNode)
				{
					ret.Add(m_owner.findNodes(d.id));
				}

				return ret.AsReadOnly();	
			}
			
		}

		public Node(float x, float y, RootManagerDataNode da)
		{
			data = new RootManagerDataNode(da);
			position = new Vector2Serializer(x, y);
		}

		public void ConnectTo(Node target , int n)
		{
			// Only links a target not already present; reuses slot n when it exists, otherwise
			// appends a "next" slot.
			if (data.outNode.FindIndex((OutNodes a) =>
			{
				return a.id == target.data.id;
			}) == -1)
			{
				if (n < data.outNode.Count)
				{
					data.outNode[n].id = target.data.id;
				}
				else
				{
					data.outNode.Add(new OutNodes("next",target.data.id));
				}
			}
		}
		public Rect getValusTarget(int n , bool b)
		{

			UnityEngine.Vector2 ns = RootManager.nodeRect;
			float rt = RootManager.nodeRectPar;
			// Rows stack below the head: with nodeRect height 20, row 1 starts 30 below
			// position.y, before nodeRectPar scaling.
			return new Rect((position.x - (ns.x * 0.5f))* rt, (position.y +	 ns.y * 0.5f + ns.y*n)*rt,ns.x*rt,ns.y*rt);
		}

		public Rect getHeadRect()
		{
			UnityEngine.Vector2 ns = RootManager.nodeRect;
			float rt = RootManager.nodeRectPar;

			return new Rect((position.x - 2f-(ns.x * 0.5f))* rt, (position.y -(ns.y * 0.5f)) * rt,ns.x * rt,ns.y * rt);
		}

		public void delTargets(Node n)
		{
			for (int i = 0; i < data.outNode.Count; i++)
			{
				if (data.outNode[i].id.Equals(n.data.id))
				{
					// Clearing to -1 instead of removing keeps later slot indices unchanged.
					data.outNode[i].id = -1;
					break;
				}
			}
		}

		public void OnGUI()
		{
		}

		public void DrugDrawConnection(Vector2 from ,Vector2 to , int ct)
		{
		}

	}
}
