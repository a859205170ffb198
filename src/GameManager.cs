/*
 * Sets up the gameplay scene for the stage picked in the menu. It hides every mission-detail panel
 * and stage object, then shows the one panel and the one stage that match MenuManager.CheckStage.
 * On some stages it extends the camera's far clip plane, and it moves the player to that stage's
 * spawn object. CheckStage is a static value set before this scene loads, so Stages and Position
 * need an entry for every stage index that can be chosen.
 */
using UnityEngine;

public class GameManager : MonoBehaviour {

    public GameObject Player;
    public GameObject PlayerCamera;


    public GameObject[] Position;

    public GameObject[] Stages;
    public GameObject[] MissionDetail;

    void Start()
	{

        // All panels start hidden so that the checks below leave at most one mission panel
        // visible.
        for (int i = 0; i < MissionDetail.Length; i++)
        {
            MissionDetail[i].SetActive(false);
        }

        //For mission detail .............
        if (MenuManager.CheckStage == 0)
        {
            MissionDetail[0].SetActive(true);
        }

        if (MenuManager.CheckStage == 1)
        {
            MissionDetail[1].SetActive(true);
        }

        if (MenuManager.CheckStage == 2)
        {
            MissionDetail[2].SetActive(true);
        }

        if (MenuManager.CheckStage == 3)
        {
            MissionDetail[3].SetActive(true);
        }

        // From here on the panel index and the stage number differ: stages 5 and 13 share panel 5.
        if (MenuManager.CheckStage == 5 || MenuManager.CheckStage == 13)
        {
            MissionDetail[5].SetActive(true);
        }

        // Stages 4, 6, 9 and 10 all use panel 4.
        if (MenuManager.CheckStage == 4 || MenuManager.CheckStage == 6 || MenuManager.CheckStage == 9 || MenuManager.CheckStage == 10)
        {
            MissionDetail[4].SetActive(true);
        }

        // Stages 7, 8, 11, 12, 14 and 15 all end up on panel 6, so every stage from 0 to 15 shows
        // exactly one panel.
        if (MenuManager.CheckStage == 7 || MenuManager.CheckStage == 8 || MenuManager.CheckStage == 11 || MenuManager.CheckStage == 12)
        {
            MissionDetail[6].SetActive(true);
        }

        if (MenuManager.CheckStage == 14 || MenuManager.CheckStage == 15)
        {
            MissionDetail[6].SetActive(true);
        }



        if (MenuManager.CheckStage == 5 || MenuManager.CheckStage == 12 || MenuManager.CheckStage == 13)
        {
            // On stages 5, 12 and 13 the far clip plane becomes 200 units; other stages keep the
            // camera's own setting.
            PlayerCamera.GetComponent<Camera>().far = 200;

        }


        for (int i = 0; i < Stages.Length; i++)
        {
            Stages[i].SetActive(false);
        }


        // CheckStage indexes Stages and Position directly, so both arrays need at least CheckStage
        // + 1 entries.
        Stages[MenuManager.CheckStage].SetActive(true);
        Player.transform.position = new Vector3(Position[MenuManager.CheckStage].transform.position.x, Position[MenuManager.CheckStage].transform.position.y, Position[MenuManager.CheckStage].transform.position.z);
    }
	
}
