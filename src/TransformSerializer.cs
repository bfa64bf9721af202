/*
 * Serializable copy of a transform's local position, scale and Euler rotation. It is built from a
 * Transform or from another instance, and getTransform writes it back.
 */
using UnityEngine;

[System.Serializable]
public class TransformSerializer
{
    public Vector3Serializer position;
    public Vector3Serializer scale;
    public Vector3Serializer rotation;
	
    public TransformSerializer()
    {
        position = new Vector3Serializer();
        // Scale defaults to one, so applying a fresh instance does not shrink the object.
        scale = new Vector3Serializer(1.0f, 1.0f, 1.0f);
        rotation = new Vector3Serializer();
    }
    //コピーコンストラクタ
    public TransformSerializer(TransformSerializer d)
    {
        position = new Vector3Serializer(d.position);
        scale = new Vector3Serializer(d.scale);
        rotation = new Vector3Serializer(d.rotation);
		
    }
    //Transformをさせるように
    public TransformSerializer(Transform d)
    {
        // Stores local values, relative to the parent, with rotation kept as Euler angles in
        // degrees.
        position = new Vector3Serializer(d.localPosition);
        scale = new Vector3Serializer(d.localScale);
        rotation = new Vector3Serializer(d.localEulerAngles);
		
    }
    //Transformに値を入れ込む
    public void getTransform(Transform d)
    {
        // Writes the local values back, so the result depends on whatever parent d has.
        d.localPosition = new Vector3(position.x, position.y, position.z);
        d.localScale = new Vector3(scale.x, scale.y, scale.z);
        d.localEulerAngles = new Vector3(rotation.x, rotation.y, rotation.z);
    }
}
