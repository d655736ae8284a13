/*
 * Spawns the shape picked by numberBlock under the game's block holder, re-enables input and hides
 * every preview object, then after 0.1 seconds picks the next index and shows its preview.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class Column
{
    public Transform[] row;
    public Column()
    {
        // Each column starts with 25 empty slots.
        row = new Transform[25];
    }
}
public class SpawnManager : MonoBehaviour
{

    public GameObject[] shapeTypes;
    public GameObject[] shapeTypesBefore;
    public int numberBlock;
    // Start is called before the first frame update
    void Start()
    {
        numberBlock = Random.Range(0, shapeTypes.Length);
    }
    public void Spawn()
    {
        BtnDown._instance.isCheckClick = false;
		GameObject shape					= Instantiate(shapeTypes[numberBlock]);

		Managers.Game.currentShape			= shape.GetComponent<TetrisShape>();
		shape.transform.parent				= Managers.Game.blockHolder;
		Managers.Input.isActive				= true;
        foreach (GameObject shape2 in shapeTypesBefore)
        {
            shape2.SetActive(false);
        }
        StartCoroutine(DelayRanBlock());
    }
    private IEnumerator DelayRanBlock()
	{
        yield return new WaitForSeconds(0.1f);
        // The index comes from shapeTypes' length but selects from shapeTypesBefore, so that array
        // needs at least as many entries.
        numberBlock = Random.Range(0, shapeTypes.Length);
        shapeTypesBefore[numberBlock].SetActive(true);

    }
}
