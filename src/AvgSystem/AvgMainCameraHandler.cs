/*
 * Drives the scene's main camera: it resets its transform and image effects, applies effect
 * toggles from scene data, hands targets to the follow component and reports its transform back.
 * Every property calls GetComponent on each read, so the effect, follow and move components must
 * be on the same GameObject. If one is missing, the property returns null and the calling method
 * throws.
 */
using UnityEngine;
using UnityStandardAssets.ImageEffects;
using DG.Tweening;

//------------------------
//　メインカメラ制御
//------------------------

namespace AvgSystem {
	public class AvgMainCameraHandler : MonoBehaviour {

		/// <summary>
		/// This lookup runs on every access and is not cached, like every property below.
		/// </summary>
		public Blur fxBlur {
			get {
				return GetComponent<Blur> ();
			}
		}
		public Grayscale fxGrayscale {
			get {
				return GetComponent<Grayscale> ();
			}
		}
		public SepiaTone fxSepiaTone {
			get {
				return GetComponent<SepiaTone> ();
			}
		}
		public Bloom fxBloom {
			get {
				return GetComponent<Bloom> ();
			}
		}
		public SunShafts fxSunShafts {
			get {
				return GetComponent<SunShafts> ();
			}
		}
		public VignetteAndChromaticAberration fxVignetteAndChromaticAberration {
			get {
				return GetComponent <VignetteAndChromaticAberration> ();
			}
		}
		public FollowCamera followCamera {
			get {
				return GetComponent <FollowCamera> ();
			}
		}
		public AvgMoveHandler moveControl {
			get {
				return GetComponent <AvgMoveHandler> ();
			}
		}

		void Start () {
		}
		
		void Update () {
		}

		//カメラを初期化する
		public void SetClear() {
			//-----------------
			//ムーブコントロール
			//-----------------
			moveControl.moveInit();
			//-----------------
			//カメラ位置を初期化
			//-----------------
			transform.localPosition = Vector3.zero;
			transform.localScale = Vector3.one;
			transform.localEulerAngles = Vector3.zero;
			//-----------------
			//カメラシェーダーを初期化
			//-----------------
			fxBlur.enabled = false;
			fxGrayscale.enabled = false;
			fxSepiaTone.enabled = false;
			fxBloom.enabled = false;
			fxSunShafts.enabled = false;
			fxVignetteAndChromaticAberration.enabled = false;
		}
		//--------------------
		//カメラを動かしてフォローを引き継ぐ
		//--------------------
		public void SetCamera(avgViewImageData gimage, int targ) {
			// The move handler first places the camera from the image data, then the follow
			// component takes over with the given target index.
			moveControl.updateCam2TransformEdit (gimage);
			followCamera.setTarget (targ);
		}
		//--------------------
		//カメラのシェーダーを入れる
		//--------------------
		public void SetCameraEfx(avgViewEffectsData gimage) {
			// No data means no effects: all six are switched off.
			if (gimage == null) {
				fxBlur.enabled = false;
				fxGrayscale.enabled = false;
				fxSepiaTone.enabled = false;
				fxBloom.enabled = false;
				fxSunShafts.enabled = false;
				fxVignetteAndChromaticAberration.enabled = false;
				return;
			}

			// Only these four effects follow the data; sun shafts and vignette keep whatever state
			// they already had, unlike the null branch above.
			fxBlur.enabled = gimage.cam_efx_blur;
			fxGrayscale.enabled = gimage.cam_efx_gray;
			fxSepiaTone.enabled = gimage.cam_efx_sepia;
			fxBloom.enabled = gimage.cam_efx_glow;
		}
		//--------------------
		//フォローカメラを動かす
		//--------------------
		public void SetFollowCamera(int targ) {
			followCamera.setTarget (targ);
		}
		//--------------------
		//カメラの情報を取得
		//--------------------
		public avgViewImageData GetCamera() {
			// Captures only the current transform; every other field of the returned data keeps
			// its default.
			return new avgViewImageData() {
				transform = new TransformSerializer(transform),
			};
		}
	}
}
