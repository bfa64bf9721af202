/*
 * One outgoing link slot holding a name, a memo and a target node id, where -1 marks an
 * unconnected slot.
 */
namespace RootManagers
{
	[System.Serializable]
	public class OutNodes
	{
		public string name;
		public string memo;
		public int id;

		public OutNodes()
		{
			name = string.Empty;
			memo = string.Empty;
			id = -1;
		}
		public OutNodes(string n, int i)
		{
			name = n;
			id = i;
			memo = string.Empty;
		}

		public OutNodes(OutNodes d)
		{
			name = d.name;
			id = d.id;
			memo = d.memo;
		}
	}
}
