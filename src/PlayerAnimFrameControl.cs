/*
 * Drives roll and footstep timing on the Model_Player found by the "Player" tag in Start.
 * JumpStart sets animator speed 2, sets bJump so Update moves the player, and raises the ETCInput
 * axis speeds to 8 and 4. JumpEnd clears bJump and sets speed 1.5.
 */
using UnityEngine;

public class PlayerAnimFrameControl : MonoBehaviour {

	public Model_Player _Player;
    // Use this for initialization
    void Start () {
        _Player = GameObject.FindGameObjectWithTag("Player").GetComponent<Model_Player>();
    }

    public void JumpStart(){
        _Player.animator.speed = 2f;
        _Player.bJump = true;

        ETCInput.SetAxisSpeed("Horizontal", 8);
        ETCInput.SetAxisSpeed("Vertical", 4);
    }
    public void JumpEnd(){
        _Player.bJump = false;
        _Player.animator.speed = 1.5f;
    }

	/// <summary>
	/// Restores the axis speeds for the current weapon, with vertical at half the horizontal, and
	/// clears Roll so Model_Player.Jump can start another roll.
	/// </summary>
	public void JumpAnimationEnd () {
        
        if( _Player.bPistolMode == false){
            ETCInput.SetAxisSpeed("Horizontal", _Player.speedMove);
            ETCInput.SetAxisSpeed("Vertical", _Player.speedMove * 0.5f);
        }
        else{
            ETCInput.SetAxisSpeed("Horizontal", _Player.speedMove_Pistol);
            ETCInput.SetAxisSpeed("Vertical", _Player.speedMove_Pistol * 0.5f);
        }
        _Player.animator.SetBool("Roll", false);

	}

    public void Working_01(){
        _Player.SoundWalking01();
    }

    public void Working_02(){
        _Player.SoundWalking02();
    }

}
