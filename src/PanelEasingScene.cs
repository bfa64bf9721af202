/// <summary>
/// Animates one target between a hidden and a shown pose by overwriting its local position, scale
/// or Euler rotation according to mode. Awake wraps targetObject2 in a TagetDataObj whose stored
/// position, rotation and size are the fixed reference for every later step. Each frame's pose is
/// therefore computed from those stored values rather than added to the previous frame. hidePos
/// puts the target at its starting pose for the chosen mode, showPos applies the stored pose
/// through the wrapper, and movePos interpolates between the two from a rate. All three read
/// m_target2 without a null check, so targetObject2 must be assigned before they run.
/// </summary>
public class PanelEasingScene : PanelEasingBase {

    // Awakeメソッド
    protected override void Awake()
    {
        //イベントシステムをチェック
        if (m_eventSystem == null) m_eventSystem = UnityEngine.EventSystems.EventSystem.current;
        //移動対象GameObjectに座標情報を作成
        if (targetObject2 != null) m_target2 = new TagetDataObj(targetObject2);
    }
    //表示位置に移動
    protected override void showPos() {
        // All three setters are called whatever the mode, because the mode cases below change
        // position, scale or rotation separately.
        m_target2.SetPosition();                //開始前に表示位置を登録
        m_target2.SetScale();
        m_target2.SetRotation();
    }

    //非表示位置に移動
    protected override void hidePos() {
        // 非表示位置を登録
        m_target2.transform.localScale = new UnityEngine.Vector3(1.0f, 1.0f, 1.0f);
        // Scale is reset to 1 first, so only the Zoom cases leave a different scale. The slide
        // cases offset the stored position by 10 units, and the rotation cases add 180 degrees to
        // one stored axis.
        switch (mode) {
            case EasingMoveSide.Up:
                m_target2.transform.localPosition = new UnityEngine.Vector3(m_target2.position.x, m_target2.position.y + 10f, m_target2.position.z);
                break;
            case EasingMoveSide.Right:
                m_target2.transform.localPosition = new UnityEngine.Vector3(m_target2.position.x + 10f, m_target2.position.y, m_target2.position.z);
                break;
            case EasingMoveSide.Down:
                m_target2.transform.localPosition = new UnityEngine.Vector3(m_target2.position.x, m_target2.position.y - 10f, m_target2.position.z);
                break;
            case EasingMoveSide.Left:
                m_target2.transform.localPosition = new UnityEngine.Vector3(m_target2.position.x - 10f, m_target2.position.y, m_target2.position.z);
                break;
            case EasingMoveSide.ZoomIn:
                // Both Zoom cases also push the target 720 units above its stored position.
                // movePos writes the stored position back every frame for these modes, so this
                // offset only lasts until the first movePos call.
                m_target2.transform.localPosition = new UnityEngine.Vector3(m_target2.position.x, m_target2.position.y + 720f, m_target2.position.z);
                m_target2.transform.localScale = new UnityEngine.Vector3(0.5f, 0.5f, 1.0f);
                break;
            case EasingMoveSide.ZoomIn2:
                m_target2.transform.localPosition = new UnityEngine.Vector3(m_target2.position.x, m_target2.position.y + 720f, m_target2.position.z);
                // A y scale of 0 collapses the target vertically, which matches the 0-to-1 y scale
                // that movePos uses for ZoomIn2 when showing.
                m_target2.transform.localScale = new UnityEngine.Vector3(1.0f, 0.0f, 1.0f);
                break;
            //回転用
            case EasingMoveSide.XRotation180:
                // Rotation cases write through tartget.transform rather than transform and leave
                // position untouched.
                m_target2.tartget.transform.localEulerAngles = new UnityEngine.Vector3(m_target2.rotation.x + 180, m_target2.rotation.y, m_target2.rotation.z);
                break;
            case EasingMoveSide.YRotation180:
                m_target2.tartget.transform.localEulerAngles = new UnityEngine.Vector3(m_target2.rotation.x, m_target2.rotation.y + 180, m_target2.rotation.z);
                break;
            case EasingMoveSide.ZRotation180:
                m_target2.tartget.transform.localEulerAngles = new UnityEngine.Vector3(m_target2.rotation.x, m_target2.rotation.y, m_target2.rotation.z + 180);
                break;

        }
    }

    /// 座標計算
    /// 
    /// md   → 移動処理区分
    /// rate → 補間率
    protected override void movePos(EasingMExecMode md, float par, float rate) {
        // Each value stays 0 unless a case below sets it. An md other than Show or Hide therefore
        // gives zero offset and zero rotation, and scale 0 for the Zoom modes.
        float posX = 0;
        float posY = 0;
        float sc = 0;
        float rot = 0;
        //中央移動処理
        switch (md) {
            case EasingMExecMode.Show:
                // Mathf.Lerp clamps rate to 0–1. Show shrinks the offset from the full size to 0,
                // and Hide grows it from 0 to the full size. For example, size.y 200 at rate 0.25
                // gives 150 when showing and 50 when hiding.
                posX = UnityEngine.Mathf.Lerp(m_target2.size.x, 0, rate);
                posY = UnityEngine.Mathf.Lerp(m_target2.size.y, 0, rate);
                break;
            case EasingMExecMode.Hide:
                posX = UnityEngine.Mathf.Lerp(0, m_target2.size.x, rate);
                posY = UnityEngine.Mathf.Lerp(0, m_target2.size.y, rate);
                break;
        }
        //各画面の移動先設定
        switch (md) {
            case EasingMExecMode.Show:
                // Show turns from 180 back to 0 and Hide continues from 0 to -180, so a show
                // followed by a hide is one continuous half turn in the same direction. Rate 0.5
                // gives 90 or -90.
                rot = UnityEngine.Mathf.Lerp(180f, 0, rate);
                break;
            case EasingMExecMode.Hide:
                rot = UnityEngine.Mathf.Lerp(0, -180f, rate);
                break;
        }
        // Up and Right add the offset to the stored position, while Down and Left subtract it. At
        // rate 1 when hiding, the target sits one full size away from its place.
        switch (mode) {
            case EasingMoveSide.Up:
                m_target2.transform.localPosition = new UnityEngine.Vector3(m_target2.position.x, m_target2.position.y + posY, m_target2.position.z);
                break;
            case EasingMoveSide.Right:
                m_target2.transform.localPosition = new UnityEngine.Vector3(m_target2.position.x + posX, m_target2.position.y, m_target2.position.z);
                break;
            case EasingMoveSide.Down:
                m_target2.transform.localPosition = new UnityEngine.Vector3(m_target2.position.x, m_target2.position.y - posY, m_target2.position.z);
                break;
            case EasingMoveSide.Left:
                m_target2.transform.localPosition = new UnityEngine.Vector3(m_target2.position.x - posX, m_target2.position.y, m_target2.position.z);
                break;
            case EasingMoveSide.ZoomIn:

                switch (md) {
                    case EasingMExecMode.Show:
                        // ZoomIn scales from 0.9 to 1.0 when showing and from 1.0 to 1.1 when
                        // hiding, so the target grows slightly through both phases.
                        sc = UnityEngine.Mathf.Lerp(0.9f, 1.0f, rate);
                        break;
                    case EasingMExecMode.Hide:
                        sc = UnityEngine.Mathf.Lerp(1.0f, 1.1f, rate);
                        break;
                }
                // Position is rewritten to the stored value every frame, which undoes the 720-unit
                // offset that hidePos applied.
                m_target2.transform.localPosition = new UnityEngine.Vector3(m_target2.position.x, m_target2.position.y, m_target2.position.z);
                m_target2.transform.localScale = new UnityEngine.Vector3(sc, sc, 1.0f);
                break;

            case EasingMoveSide.ZoomIn2:

                switch (md) {
                    case EasingMExecMode.Show:
                        sc = UnityEngine.Mathf.Lerp(0.0f, 1.0f, rate);
                        break;
                    case EasingMExecMode.Hide:
                        sc = UnityEngine.Mathf.Lerp(1.0f, 0.0f, rate);
                        break;
                }
                m_target2.transform.localPosition = new UnityEngine.Vector3(m_target2.position.x, m_target2.position.y, m_target2.position.z);
                // Only y is scaled, so ZoomIn2 unfolds or folds the target vertically; rate 0.5
                // gives half height.
                m_target2.transform.localScale = new UnityEngine.Vector3(1.0f,sc, 1.0f);
                break;
            //回転用
            case EasingMoveSide.XRotation180:
                // rot is added to the stored angle on one axis. For example, a stored x of 10 at
                // rate 0.5 while showing gives 100.
                m_target2.tartget.transform.localEulerAngles = new UnityEngine.Vector3(m_target2.rotation.x + rot, m_target2.rotation.y, m_target2.rotation.z);
                break;
            case EasingMoveSide.YRotation180:
                m_target2.tartget.transform.localEulerAngles = new UnityEngine.Vector3(m_target2.rotation.x, m_target2.rotation.y + rot, m_target2.rotation.z);
                break;
            case EasingMoveSide.ZRotation180:
                m_target2.tartget.transform.localEulerAngles = new UnityEngine.Vector3(m_target2.rotation.x, m_target2.rotation.y, m_target2.rotation.z + rot);
                break;

        }
    }
}
