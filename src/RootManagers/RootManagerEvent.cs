/*
 * Unpacks save state, current node and event type from the call arguments, then dispatches by name
 * to handlers such as SetGoNode.
 */
namespace RootManagers
{
    public class RootManagerEvent : coreEventClassBase
    {
		protected RootManagerSaveSet	m_savenode;
		protected	RootManagerDataNode	m_node;
		protected coreEventClassBase.EventType	m_type;
		public override int callFunction(string name, object[] arg, object[] option)
		{
			m_savenode = (RootManagerSaveSet)arg[0];
			m_node = (RootManagerDataNode)arg[1];
			m_type	=	(EventType)(int)arg[2];
			return execFunction(name,option);
		}

		public int SetGoNode(string name)
		{
			// Returns -1 unless callFunction has already supplied both objects.
			if(m_savenode != null && m_node != null)
			{
				m_savenode.goNode	=	m_node.GetNodeId(name);
				return 0;
			}
				
			return -1;
		}
	}
}
