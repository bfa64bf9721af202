/*
 * Keeps references to eight background sprite slots, a 3D background and four lights, and moves
 * data between them and the saved view data. SetControlComponents fills any reference not set in
 * the Inspector by looking up a fixed child path under this object. ResetControlComponents forces
 * every reference to be looked up again that way. The Set methods copy light and image records
 * onto the components when a view is applied. The Get methods read the same components back into
 * serializable records for saving.
 */
using UnityEngine;
using System.Collections.Generic;

namespace AvgSystem{
	/// <summary>
	/// AVGで通常ステージの壁背景、手前背景、ライトのコンポーネント管理クラス
	/// </summary>
	public class AvgBackStageHandler : ComponentsControlBase {
		/// <summary>
		/// Eight slots, indexed by the id of each image record; SetClear and the component lookup
		/// both loop over exactly eight, so the array length has to stay at eight.
		/// </summary>
		[SerializeField]private AvgMoveHandler[] m_bgSprites=new AvgMoveHandler[8];
		public AvgMoveHandler[]		bgSprites		{ get{ return m_bgSprites; }}
		[SerializeField]private AvgMoveHandler m_Pointlight;
		public AvgMoveHandler		Pointlight		{ get{ return m_Pointlight; }}
		[SerializeField]private AvgMoveHandler m_SpotlightL;
		public AvgMoveHandler		SpotlightL		{ get{ return m_SpotlightL; }}
		[SerializeField]private AvgMoveHandler m_SpotlightR;
		public AvgMoveHandler		SpotlightR		{ get{ return m_SpotlightR; }}
		[SerializeField]private AvgMoveHandler m_DirectLight;
		public AvgMoveHandler		DirectLight		{ get{ return m_DirectLight; }}
		[SerializeField]private AvgMoveHandler m_bg3d;
		public AvgMoveHandler		bg3d		{ get{ return m_bg3d; }}


		void Start() {}

		void Update() {}

		/// <summary>
		/// Resets each of the eight slots through moveInit, then blanks it, leaving every
		/// background hidden at the origin with unit scale and no rotation.
		/// </summary>
		public void SetClear(){
			for( int i = 0; i < 8; i++ ){
				m_bgSprites[i].moveInit();
				setClearSprite( m_bgSprites[i] );
			}
		}
		/// <summary>
		/// A null handler is skipped; otherwise the sprite is disabled and emptied, and the
		/// transform goes back to zero position, unit scale and zero rotation.
		/// </summary>
		public void setClearSprite( AvgMoveHandler sp ){
			if( sp != null ){
				sp.spriteRenderer.enabled		= false;
				sp.spriteRenderer.sprite		= null;
				sp.transform.localPosition		= Vector3.zero;
				sp.transform.localScale			= Vector3.one;
				sp.transform.localEulerAngles	= Vector3.zero;
			}
		}

		/// <summary>
		/// "AvgViewData"の"lightdata"情報から、"Pointlight"コンポーネントデータを設定します
		/// </summary>
		/// <param name="LightData">"AvgViewData"の"lightdata"</param>
		public void SetPointlight( avgViewLightData.ValueData LightData ){
			// For the point light only enable, local position, intensity, colour and range are
			// applied; no rotation is taken from the record.
			if( Pointlight != null ){
				Pointlight.light.enabled		= LightData.enable;
				Pointlight.transform.localPosition		= LightData.position.toVector3();
				Pointlight.light.intensity		= LightData.intensity;
				Pointlight.light.color			= LightData.color.toColor();
				Pointlight.light.range			= LightData.range;
			}
		}
		/// <summary>
		/// "AvgViewData"の"lightdata"情報から、"SpotlightL"、"SpotlightR"のコンポーネントデータを設定します
		/// </summary>
		/// <param name="LightData">"AvgViewData"の"lightdata"</param>
		public void SetSpotlight( SpotSide side, avgViewLightData.ValueData LightData ){
			// Any side other than Left or Right leaves setLight null, so the call changes nothing.
			AvgMoveHandler setLight = null;
			switch( side ) {
		        case SpotSide.Left	: setLight = SpotlightL;	break;
		        case SpotSide.Right	: setLight = SpotlightR;	break;
		        default				: break;
			}
			if( setLight != null ){
				setLight.light.enabled		= LightData.enable;
				setLight.transform.localPosition		= LightData.position.toVector3();
				// Rotation is written as world euler angles while position is local; GetLights
				// reads eulerAngles the same way, so a save and a reload give back the same value.
				setLight.transform.eulerAngles			= LightData.rotation.toVector3();
				setLight.light.intensity	= LightData.intensity;
				setLight.light.color		= LightData.color.toColor();
				setLight.light.range		= LightData.range;
				setLight.light.spotAngle	= LightData.angle;
			}
		}
		/// <summary>
		/// "AvgViewData"の"lightdata"情報から、"DirectLight"コンポーネントデータを設定します
		/// </summary>
		/// <param name="LightData">"AvgViewData"の"lightdata"</param>
		public void SetDirectLight( avgViewLightData.ValueData LightData ){
			// Only enable, intensity and colour are applied for the directional light; its
			// transform is left as it is.
			if( DirectLight != null ){
				DirectLight.light.enabled	= LightData.enable;
				DirectLight.light.intensity	= LightData.intensity;
				DirectLight.light.color		= LightData.color.toColor();
			}
		}

		/// <summary>
		/// "AvgViewData"の"imagedata"情報から、"bgSprites"のコンポーネントデータを設定します
		/// </summary>
		/// <param name="listobj">"imagedata"のList</param>
		public void SetBGSprite( List<avgViewImageData> listobj, bool sk, bool ed ){
			// One flag per slot, set once a record has been applied to that slot, so the last loop
			// can tell which slots received nothing.
			List<bool> setList=new List<bool>();
			for( int i = 0; i < m_bgSprites.Length; i++ ){
				setList.Add( false );
			}
			for( int i = 0; i < listobj.Count; i++ ){
				avgViewImageData d = listobj[i];
				if( d != null ){
					var	index				= d.id;
					// The record's id picks the slot directly; a record whose slot holds no
					// handler is ignored, and that slot stays unflagged.
					if( m_bgSprites[index] != null ){
						m_bgSprites[index].updatePng2SpriteData( d, 0.5f, 0.5f, binaryLoad.LoadType.Auto, ed );
						m_bgSprites[index].spriteRenderer.enabled	= d.enable;
						// The record's transform is applied only when sk is true; otherwise the
						// sprite keeps its current position, scale and rotation.
						if( sk ){
							m_bgSprites[index].setData2Transform( d );
						}
						setList[index]	= true;
					}
				}
			}
			// Slots not named by any applied record are emptied and hidden; for example, records
			// with ids 0 and 3 leave slots 1, 2 and 4 to 7 blank.
			for( int i = 0; i < setList.Count; i++ ){
				if( !setList[i] ){
					m_bgSprites[i].spriteRenderer.sprite	= null;
					m_bgSprites[i].spriteRenderer.enabled	= false;
				}
			}
		}

		/// <summary>
		/// Bg3dのセーブ情報を取得
		/// </summary>
		public avgViewImageData GetBg3D(){
			// Only the transform of the 3D background is captured; the record's other fields are
			// left as newly constructed.
			avgViewImageData data=new avgViewImageData(){
				transform=new TransformSerializer(bg3d.transform)
			};
			return data;
		}
		/// <summary>
		/// Bg画像のセーブ情報を取得
		/// </summary>
		public void GetBGSprite(List<avgViewImageData> obj){
			// Entry i receives the transform of slot i, so the list is matched to slots by
			// position and not by each record's id.
			for( int i = 0; i < obj.Count; i++ ){
				obj[i].transform=new TransformSerializer(m_bgSprites[i].transform);
			}
		}

		/// <summary>
		/// ライトのセーブ情報を取得
		/// </summary>
		public avgViewLightData GetLights(){
			// Colour is saved for every light.
			avgViewLightData LightSave=new avgViewLightData();
			// Each light block runs only when its handler is present; a missing light leaves its
			// part of the record as newly constructed.
			if( Pointlight != null ){
				LightSave.point.enable		= Pointlight.light.enabled;
				LightSave.point.position	= new Vector3Serializer( Pointlight.transform.localPosition );
				LightSave.point.intensity	= Pointlight.light.intensity;
				LightSave.point.range		= Pointlight.light.range;
				LightSave.point.color		= new ColorSerializer( Pointlight.light.color );
			}
			if( SpotlightL != null ){
				LightSave.spotL.enable		= SpotlightL.light.enabled;
				LightSave.spotL.position	= new Vector3Serializer( SpotlightL.transform.localPosition );
				LightSave.spotL.rotation	= new Vector3Serializer( SpotlightL.transform.eulerAngles );
				LightSave.spotL.intensity	= SpotlightL.light.intensity;
				LightSave.spotL.range		= SpotlightL.light.range;
				LightSave.spotL.angle		= SpotlightL.light.spotAngle;
				LightSave.spotL.color		= new ColorSerializer( SpotlightL.light.color );
			}
			if( SpotlightR != null ){
				LightSave.spotR.enable		= SpotlightR.light.enabled;
				LightSave.spotR.position	= new Vector3Serializer( SpotlightR.transform.localPosition );
				LightSave.spotR.rotation	= new Vector3Serializer( SpotlightR.transform.eulerAngles );
				LightSave.spotR.intensity	= SpotlightR.light.intensity;
				LightSave.spotR.range		= SpotlightR.light.range;
				LightSave.spotR.angle		= SpotlightR.light.spotAngle;
				LightSave.spotR.color		= new ColorSerializer( SpotlightR.light.color );
			}
			if( DirectLight != null ){
				LightSave.direct.enable		= DirectLight.light.enabled;
				LightSave.direct.intensity	= DirectLight.light.intensity;
				LightSave.direct.color		= new ColorSerializer( DirectLight.light.color );
			}
			return LightSave;
		}

		/// <summary>
		/// Returns obj unchanged when it is already set; otherwise finds the child at path s under
		/// this transform and returns its component of type T, or the default of T when no child
		/// has that path.
		/// </summary>
		private T CheckComponents<T>(T obj, string s)
		{
			if (obj == null){
				var _transform = transform.Find (s);
				return _transform != null ? _transform.GetComponent<T> () : default(T);
			}
			return obj;
		}

		// ====================
		// コンポーネント管理
		// ====================
		public override void	ResetControlComponents(){
			// Clears every reference first, so SetControlComponents finds each one by child name
			// instead of keeping the Inspector value.
			for( int i = 0; i < 8; i++ ){
				m_bgSprites[i]		= null;
			}
			m_bg3d		= null;
			m_Pointlight	= null;
			m_DirectLight	= null;
			m_SpotlightL	= null;
			m_SpotlightR	= null;
			SetControlComponents();
		}
		public override void	SetControlComponents() {
			for( int i = 0; i < 8; i++ ){
				// Slot i is looked up at the child named bg_Sprite followed by i, from bg_Sprite0
				// to bg_Sprite7.
				m_bgSprites[i]		= CheckComponents<AvgMoveHandler>(m_bgSprites[i], "bg_Sprite"+i.ToString());
			}
			m_bg3d		= CheckComponents<AvgMoveHandler>(m_bg3d, "bg3d");
			m_Pointlight	= CheckComponents<AvgMoveHandler>(m_Pointlight, "Point light");
			m_DirectLight	= CheckComponents<AvgMoveHandler>(m_DirectLight, "Directional light");
			m_SpotlightL	= CheckComponents<AvgMoveHandler>(m_SpotlightL, "SpotlightL");
			m_SpotlightR	= CheckComponents<AvgMoveHandler>(m_SpotlightR, "SpotlightR");
		}
	}

}
