using UnityEngine;

public class CharacterDamage : MonoBehaviour {

    public float HitPoints = 100;

    public bool IsPlayer;

    //enemies of this stage to kill
    public int TotalEnemies;

    public static int EnemyCounter = 0;

    //1 stage complete, 2 stage failed
    public static int CompleterChecker = 0;

    //called by a shot that hits this character
    public void ApplyDamage(float damage)
    {
        // A dead character ignores later hits, so each kill counts once.
        if (HitPoints <= 0)
        {
            return;
        }

        HitPoints -= damage;

        if (HitPoints <= 0)
        {
            gameObject.SetActive(false);

            if (IsPlayer)
            {
                CompleterChecker = 2;
            }
            else
            {
                // Static, shared by all enemies, and compared with the dying one's TotalEnemies.
                EnemyCounter += 1;
                if (EnemyCounter >= TotalEnemies)
                {
                    CompleterChecker = 1;
                }
            }
        }
    }
}
