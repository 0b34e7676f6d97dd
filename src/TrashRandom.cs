/*
 * Holds a list of trash variants taken from its children and shows one of them, picked by index
 * modulo the list size.
 */
using System.Collections.Generic;
using UnityEngine;

public class TrashRandom : MonoBehaviour {
    public int randomIndex;
    public List<GameObject> trashTypes;
	// Use this for initialization
	void Start ()
    {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    [ContextMenu("AddTrashTypes")]
    public void AddTrashTypes()
    {
        trashTypes.Clear();
        // Children are added in hierarchy order, replacing the previous list.
        for (int i = 0; i < transform.childCount; i++)
        {
            trashTypes.Add(transform.GetChild(i).gameObject);
        }
    }

    public void SetTrashType(int targetIndex)
    {
        if (trashTypes.Count == 0)
            return;

        // Example: index 7 with three types selects 1. A negative index gives a negative
        // remainder, which matches no entry, so nothing is shown.
        randomIndex = targetIndex % trashTypes.Count;
        for (int i = trashTypes.Count - 1; i >= 0; i--)
        {
            if (i == randomIndex)
            {
                // Under a parent whose name contains "Factory", the child itself is activated.
                // Elsewhere an unparented clone is made at the child's world pose and activated,
                // leaving the child as it was.
                if (transform.parent.name.Contains("Factory"))
                {
                    trashTypes[i].SetActive(true);
                }
                else
                {
                    GameObject newBin = (GameObject)Instantiate(trashTypes[i], trashTypes[i].transform.position, trashTypes[i].transform.rotation);
                    newBin.transform.parent = null;
                    newBin.SetActive(true);
                }
            }
        }
    }
}
