/*
 * Builds a minimap overlay inside the game's member status view, created lazily on first access to
 * Instance. Create adds a masked container sized from Settings. Init borrows the game's map view
 * control for the player marker texture. UpdateView reloads the floor's map sprite only when the
 * floor changes, then scrolls the sprite so the player's point sits at the container's centre.
 * Update handles hot keys that toggle visibility and step transparency, saving each change. Unlock
 * forces a reload by resetting displayedFloor.
 */
using UnityEngine;
using UnityEngine.UI;

namespace UIMod {
	public class MiniMap : MonoBehaviour {
		public static MiniMap Instance {
			get {
				// Unity's overloaded == also treats a destroyed component as null, so a destroyed
				// minimap is rebuilt here.
				if (instance == null) {
					instance = Create();
				}
				return instance;
			}
		}

		private int currentFloor {
			get { return gameDatas.Instance.userData.GameData.floorNo; }
		}

		private static MiniMap Create() {
			// A memberStatusControlView must already be in the scene, because the minimap
			// container is parented under its transform.
			var statusView = FindObjectOfType<memberStatusControlView>();
			RectTransform parent = statusView.transform as RectTransform;
			GameObject containerObject = new GameObject("MiniMapContainer");
			RectTransform rectTransform = containerObject.AddComponent<RectTransform>();
			rectTransform.SetParent(parent);
			// The anchors and pivot are at the top-left corner, so the offset (20, -80) places the
			// box 20 units right of and 80 units below the parent's top-left.
			rectTransform.anchorMin = new Vector2(0, 1);
			rectTransform.anchorMax = new Vector2(0, 1);
			rectTransform.pivot = new Vector2(0, 1);
			rectTransform.anchoredPosition = new Vector2(20, -80);
			rectTransform.sizeDelta = Settings.Instance.MiniMapSize;
			containerObject.AddComponent<Image>();
			// The Image only gives the Mask its shape. With showMaskGraphic off, it is not drawn
			// but still clips the child map sprite to the container rectangle.
			Mask mask = containerObject.AddComponent<Mask>();
			mask.showMaskGraphic = false;
			MiniMap miniMap = containerObject.AddComponent<MiniMap>();
			miniMap.controlView = statusView;
			miniMap.containerSize = Settings.Instance.MiniMapSize;
			// Init needs controlView and containerSize, so it runs after they are assigned.
			miniMap.Init();
			return miniMap;
		}

		private void Init() {
			// The CanvasGroup's alpha is the show/hide switch used by Update and Unlock. Not
			// blocking raycasts lets clicks pass through to the game UI.
			mapContainer = gameObject.AddComponent<CanvasGroup>();
			mapContainer.blocksRaycasts = false;
			MapViewControl[] controls = controlView.GetComponentsInChildren<MapViewControl>(true);
			// Without a map view control, no image or marker is made. mapImage then stays null, so
			// UpdateView and UpdateTransparency return early from then on.
			if (controls.Length == 0) {
				return;
			}
			mapViewControl = controls[0];
			mapViewControl.transform.SetAsLastSibling();
			CreateMiniMapImage();
			CreatePlayerMarker();
			UpdateTransparency();
			UpdateView();
		}

		private void CreateMiniMapImage() {
			GameObject mapImageObject = new GameObject("MiniMap");
			mapRectTransform = mapImageObject.AddComponent<RectTransform>();
			mapRectTransform.SetParent(transform);
			mapRectTransform.anchorMin = new Vector2(0, 1);
			mapRectTransform.anchorMax = new Vector2(0, 1);
			mapRectTransform.pivot = new Vector2(0, 1);
			mapRectTransform.anchoredPosition = Vector2.zero;
			mapImage = mapImageObject.AddComponent<Image>();
		}

		private void CreatePlayerMarker() {
			GameObject markerObject = new GameObject("PlayerMarker");
			playerMarker = markerObject.AddComponent<RectTransform>();
			playerMarker.SetParent(transform);
			// The marker is fixed at the container's centre, which is where UpdatePosition scrolls
			// the player's point.
			playerMarker.anchorMin = new Vector2(0.5f, 0.5f);
			playerMarker.anchorMax = new Vector2(0.5f, 0.5f);
			playerMarker.pivot = new Vector2(0.5f, 0.5f);
			playerMarker.anchoredPosition = Vector2.zero;
			playerMarker.sizeDelta = new Vector2(9, 6);
			playerMarkerImage = markerObject.AddComponent<RawImage>();
			// The marker reuses the texture of the game's own map point image.
			Transform pointImage = mapViewControl.transform.Find("MapImage/PointImage");
			playerMarkerImage.texture = pointImage.GetComponent<RawImage>().texture;
		}

		public void Unlock() {
			// Setting this to -1 makes UpdateMap's floor check fail, so the sprite is reloaded
			// even when the floor has not changed, unless the floor number is -1.
			displayedFloor = -1;
			UpdateView();
			if (Settings.Instance.AutoOpenMiniMap) {
				mapContainer.alpha = 1;
			}
		}

		private void UpdateMap() {
			// The sprite is only reloaded when the floor differs from the one last shown.
			if (currentFloor == displayedFloor) {
				return;
			}
			displayedFloor = currentFloor;
			var miniMapData = gameDatas.Instance.userData.miniMapData;
			string mapName = miniMapData.GetMiniMap().miniMap;
			// With no map name, the image and marker are hidden. displayedFloor is already
			// updated, so nothing is retried until the floor changes or Unlock runs.
			if (string.IsNullOrEmpty(mapName)) {
				mapImage.enabled = false;
				mapImage.sprite = null;
				playerMarker.gameObject.SetActive(false);
				return;
			}
			mapImage.sprite = binaryLoad.Load<Sprite>("menuimage/" + mapName + ".png");
			// The size is in canvas units, which are pixels divided by pixelsPerUnit. For example,
			// a 512-pixel-wide sprite at pixelsPerUnit 2 is 256 units wide.
			mapRectTransform.sizeDelta = new Vector2(mapImage.sprite.rect.width / mapImage.pixelsPerUnit, mapImage.sprite.rect.height / mapImage.pixelsPerUnit);
			// UpdatePosition uses the stored height for its vertical offset.
			mapSize = mapRectTransform.sizeDelta;
			mapImage.enabled = true;
			playerMarker.gameObject.SetActive(true);
		}

		private void UpdatePosition() {
			gameDatas.Instance.userData.miniMapData.PlayerPoint();
			var miniMapData = gameDatas.Instance.userData.miniMapData;
			var xz = miniMapData.nowPosition.xz;
			float x = (miniMapData.startX + (xz.x * miniMapData.addX) + (xz.z * miniMapData.addX) + miniMapData.addX) * miniMapData.scale.x;
			// y counts up from the map's bottom edge, which is why UpdatePosition subtracts
			// mapSize.y.
			float y = (miniMapData.hight - 1 - (miniMapData.startZ - (xz.z * miniMapData.addZ) + (xz.x * miniMapData.addZ))) * miniMapData.scale.z;
			float offsetX = x - (containerSize.x / 2);
			// Example: with a 320x180 container, a map 1000 tall and the player at (400, 300),
			// offsetX is 240 and offsetY is -610. The map's top-left moves to (-240, 610), which
			// puts the player 160 right of and 90 below the container's top-left, its centre.
			float offsetY = y - mapSize.y + (containerSize.y / 2);
			Vector2 position = new Vector2(-offsetX, -offsetY);
			if (mapRectTransform.anchoredPosition != position) {
				mapRectTransform.anchoredPosition = position;
			}
		}

		/// <summary>
		/// Only one hot key acts per frame, checked in order: toggle, then decrease, then increase.
		/// </summary>
		private void Update() {
			if (HotKeys.ShowMiniMap()) {
				// Any alpha other than 1 switches to 1.
				mapContainer.alpha = mapContainer.alpha == 1 ? 0 : 1;
			} else if (HotKeys.MiniMapDecreaseTransparency()) {
				// Transparency stays within 0.05 to 1, so the alpha stays within 0 to 0.95. For
				// example, 0.75 steps to 0.65, which gives an alpha of 0.35.
				Settings.Instance.MiniMapTransparency = Mathf.Clamp(Settings.Instance.MiniMapTransparency - 0.1f, 0.05f, 1f);
				Settings.Instance.Save();
				UpdateTransparency();
			} else if (HotKeys.MiniMapIncreaseTransparency()) {
				Settings.Instance.MiniMapTransparency = Mathf.Clamp(Settings.Instance.MiniMapTransparency + 0.1f, 0.05f, 1f);
				Settings.Instance.Save();
				UpdateTransparency();
			}
		}

		private void UpdateTransparency() {
			if (mapImage == null) {
				return;
			}
			mapImage.color = new Color(1, 1, 1, 1f - Settings.Instance.MiniMapTransparency);
			playerMarkerImage.color = new Color(1, 1, 1, 1 - Settings.Instance.MiniMapTransparency);
		}

		/// <summary>
		/// The order matters, because UpdateMap sets the mapSize that UpdatePosition reads.
		/// </summary>
		public void UpdateView() {
			if (mapImage == null) {
				return;
			}
			UpdateMap();
			UpdatePosition();
		}

		private static MiniMap instance;
		private MapViewControl mapViewControl;
		private memberStatusControlView controlView;
		private CanvasGroup mapContainer;
		private RectTransform mapRectTransform;
		private Image mapImage;
		private Vector2 mapSize;
		private RectTransform playerMarker;
		private RawImage playerMarkerImage;
		private Vector2 containerSize;
		private int displayedFloor = -1;
	}
}
