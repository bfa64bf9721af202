/*
 * Shows up to nine stone items as prefab copies placed at fixed spots under this object, each set
 * up for drag and drop. drawItems destroys the previous copies, then builds one copy per item,
 * draws its data and turns dragging on or off from the matching flag. Because of this, v may hold
 * at most nine entries and bl needs one flag per entry.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using CoreSystem;

public class StoneBoxHandler : ComponentsControlBase 
{
	public		string									cname = string.Empty;
	[System.NonSerialized]
	public		List<ItemDataSet>						vItems;
	public		GameObject								viewItem;
	public		coreButtonEvent							EndDrag;
				GameObject[]							Items = new GameObject[9];
				
				
		public override void ResetControlComponents()
		{
						viewItem = null;
						SetControlComponents();
		}
				
		public override void SetControlComponents()
		{
						viewItem = CheckAttachPrefab( viewItem, "ItemPrefab" );
		}
		void Awake()
		{
						vItems = new List<ItemDataSet>();
						coreDrugExpander.DrugPlane = "DrugPanel";
		}
		void Start()
		{
		}
		void Update()
		{
		}
		
		public void Show()
		{
						gameObject.SetActive( true );
						m_isShow = true;
		}
		public void Hide()
		{
						m_isShow = false;
						gameObject.SetActive( false );
		}
		
		public void drawItems( List<ItemDataSet> v, List<bool> bl )
		{
						vItems = v;
						ResetInstanceItem();
						for ( int i = 0; i < v.Count; i ++ )
						{
										SetInstanceItem( i );
										Items[ i ].GetComponent<itemCView>().DataDraw( vItems[ i ] );
										Items[ i ].GetComponent<coreDrugExpander>().enableDrag = bl[ i ];
						}
		}
		
		public void ResetInstanceItem()
		{
						for ( int i = 0; i < 9; i ++ )
						{
										if ( Items[ i ] != null )
										GameObject.Destroy( Items[ i ] );
										Items[ i ] = null;
						}
		}
		
		public void SetInstanceItem( int i )
		{
						// The array holds x and y pairs per slot: slot 0 sits at (1, 41) and slot
						// 5 at (21, 1). Slots 0 to 4 form a row at y 41, and slots 5 to 8 form a
						// row at y 1, shifted right by 20.
						int[]	calpos = new int[]{1, 41, 41, 41, 81, 41, 121, 41, 161, 41, 21, 1, 61, 1, 101, 1, 141, 1 };

						Items[i] = Instantiate( viewItem );
						Items[i].transform.SetParent(gameObject.transform);
						Items[i].transform.localScale = Vector3.one;
						Items[i].name = "dropstone" + i.ToString();

		RectTransform	rt	= Items[i].GetComponent<RectTransform>();
						rt.anchoredPosition = new Vector2( calpos[i*2], calpos[i*2+1] );
						rt.localScale = new Vector3(0.63f, 0.63f, 0.63f );
						Items[i].GetComponent<itemCView>().countView = 1;
						
						coreDrugExpander	ce = Items[i].GetComponent<coreDrugExpander>();
						ce.enableClick = false;
						ce.enableEnter = true;
						ce.enableExit = true;
						ce.enableDrag = true;
						
						// The slot index is stored as the drag data, and EndDrag is attached only
						// when one is set.
						ce.DragData = i;
						if ( EndDrag != null )
							ce.SetEndDrag( EndDrag );
	}
}
