/*
 * Plays a pooled blood burst. ResetData sets both particle renderers' draw order from height,
 * emits 30 particles from each system, and after three seconds clears them and passes the object
 * to Manager_MemoryPooling.RemoveItem_BloodEffect.
 */
using UnityEngine;

public class BloodEffect : MonoBehaviour {

	public ParticleSystem particleSystem01;
	public ParticleSystem particleSystem02;
    public ParticleSystemRenderer particle01;
    public ParticleSystemRenderer particle02;

	public void ResetData( ){

        int depth = (int)(transform.position.y * -10);
        particle01.sortingOrder = depth + 1;
        particle02.sortingOrder = depth + 1;

        particleSystem01.Emit(30);
        particleSystem02.Emit(30);

        Invoke("RemoveItem", 3);
	}
    void RemoveItem( ){
        particleSystem01.Clear();
        particleSystem02.Clear();

        Manager_MemoryPooling.Instance.RemoveItem_BloodEffect(this.gameObject);
    }
}
