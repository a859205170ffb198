using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Loading : MonoBehaviour {

	// Use this for initialization
	void Start () {

        StartCoroutine(ShowLoading());
		
	}

    /// <summary>
    /// After 2 seconds this loads build index 1, the same scene GunManager.Menu and Next load.
    /// </summary>
    IEnumerator ShowLoading()
    {
        yield return new WaitForSeconds(2);
        Application.LoadLevelAsync(1);


    }


	// Update is called once per frame
	void Update () {
		
	}
}
