using UnityEngine;

public class WeaponEffects : MonoBehaviour {

    /// <summary>
    /// Static: hits on every target add to one count.
    /// </summary>
    public static int TargetHitsCounter = 0;

    //called by a shot that hits this target
    public void TargetHit()
    {
        TargetHitsCounter += 1;
    }
}
