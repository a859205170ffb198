/*
 * Spawns the gun chosen in the menu at the current stage's gun position when the scene starts,
 * except on stages 0, 3, 5, 12 and 13, where no gun is created. Gun is indexed by
 * MenuManager.CheckGun and GunPosition by MenuManager.CheckStage.
 */
using UnityEngine;

public class GunInstentiate : MonoBehaviour {

    public GameObject[] Gun;
    public GameObject[] GunPosition;

    // Use this for initialization
    void Start()
    {
        if (MenuManager.CheckStage != 0 && MenuManager.CheckStage != 3 && MenuManager.CheckStage != 5 && MenuManager.CheckStage != 12 && MenuManager.CheckStage != 13)
        {
            Instantiate(Gun[MenuManager.CheckGun], GunPosition[MenuManager.CheckStage].transform.position , Quaternion.identity);

        }
    }
	
	// Update is called once per frame
	void Update () {
		
	}


}
