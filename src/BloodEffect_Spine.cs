/*
 * Spine version of the blood effect. ResetData resets the skeleton pose, sets the mesh draw order
 * from height and plays the named animation once. After three seconds the object goes to
 * Manager_MemoryPooling.RemoveItem_BloodEffect.
 */
using UnityEngine;

public class BloodEffect_Spine : MonoBehaviour {

	public Spine.Unity.SkeletonAnimation spineAnimBlood;

	public void ResetData( ){

        int depth = (int)(transform.position.y * -10);
        spineAnimBlood.skeleton.SetToSetupPose();
        spineAnimBlood.gameObject.GetComponent<MeshRenderer>().sortingOrder = depth;
        spineAnimBlood.state.SetAnimation(0, "Z_Gorilla_Attack_Eff", false);

        Invoke("RemoveItem", 3);
	}
    void RemoveItem( ){
        Manager_MemoryPooling.Instance.RemoveItem_BloodEffect(this.gameObject);
    }
}
