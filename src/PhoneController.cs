/*
 * Spawns phones at the SpawnTra positions in array order, the first after 5 seconds and each next
 * one 10 seconds later, until every position has been used once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class PhoneController : MonoBehaviour
{
    public Transform[] SpawnTra;//生成的位置

    GameObject phonePrefab;
    
    Sprite[] portraitSprite;

    void Start()
    {
        phonePrefab = (GameObject)Resources.Load("Prefabs/Goods/Phone");
        portraitSprite = Resources.LoadAll<Sprite>("Customers");

        StartCoroutine(CreatePhone());
    }

    IEnumerator CreatePhone() 
    {
        int i = 0;
        yield return new WaitForSeconds(5f);        
        CreatePhone(i);

        while (i < SpawnTra.Length - 1)
        {
            yield return new WaitForSeconds(10f);
            CreatePhone(++i);
        }
    }

    void CreatePhone(int index)
    {
        GameObject phone = Instantiate(phonePrefab, transform);
        phone.transform.position = SpawnTra[index].position;

        // The portrait sprite is chosen at random, and its name becomes the audio key prefix that
        // Phone uses to pick a clip.
        int i = Random.Range(0, portraitSprite.Length);
        phone.GetComponent<Phone>().portrait.sprite = portraitSprite[i];
        phone.GetComponent<Phone>().audioName = portraitSprite[i].name;
    }
}
