/*
 * Animates a dropped gold coin and credits it to the quest. SetDropCoin stores the amount in a
 * SecureInt and arms Update. After the drop clip ends, Update plays the get clip and flies the
 * coin toward the player's hit bone. Within one unit of it, the gold is credited to QuestManager
 * and the coin is destroyed. GetGoldImmediate skips the flight.
 */
using UnityEngine;


public class InstantCoin : MonoBehaviour {

    public Animation _animation;

    private const string DropAnimation = "drop";
    private const string GetAnimation = "get";
    private SecureInt _gold = new SecureInt();

    private bool _bDropStart = false;
    /// <summary>
    /// Until this is called, Update returns at once and the coin stays where it was placed.
    /// </summary>
    public void SetDropCoin( int gold ) {
        _gold = (SecureInt)gold;
        _bDropStart = true;
    }

    public void GetGoldImmediate()
    {
        // Without a QuestManager nothing is credited and the coin is not destroyed.
        if (QuestManager.Instance)
        {
            _bDropStart = false;
            QuestManager.Instance.GetGold((int)_gold);
            Destroy(gameObject);
        }
    }

    void Update() {
        if ( !_bDropStart ) {
            return;
        }
        //몬스터로 부터 떨어 겟처럼
        if ( !_animation.IsPlaying(DropAnimation) ) {
            if(!_animation.IsPlaying(GetAnimation)) {
                _animation.Play(GetAnimation);
            }
            // 떨어지는 동시에 겟모션 재생 
            if ( _animation.Play( GetAnimation ) && PlayerManager.Instance && PlayerManager.Instance.GetPlayCharacter() ) {
                GameObject hit = PlayerManager.Instance.GetPlayCharacter().GetHitBone();
                if ( hit == null ) { 
                    hit = PlayerManager.Instance.GetPlayCharacter().gameObject;
                }
                if ( Vector3.Distance( gameObject.transform.position, hit.transform.position ) > 1.0f ) { 
                    Vector3 dir = hit.gameObject.transform.position - transform.position;
                    transform.LookAt( hit.transform.position );
                    // The coin moves at 20 units per second, so at 60 frames per second it covers
                    // about 0.33 units per frame.
                    transform.position += Vector3.Normalize( dir ) * ( Time.deltaTime * 20.0f );
                }
                else if(QuestManager.Instance) {
                    if ( QuestManager.Instance != null ) {
                        QuestManager.Instance.GetGold( (int)_gold );
                    }
                    Destroy( gameObject );
                }
            }
        }
    }
}
