/*
 * Colours each level entry's three star images gold or silver to match the star count stored in
 * GameData2.ListIQ. Start loads the XML data if the list is null, then a coroutine waits until the
 * list holds records before painting. Entry i in LevelList reads ListIQ[i], so the list must have
 * at least as many records as LevelList has entries.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class LevelSelectStar : MonoBehaviour
{
    public GameObject[] LevelList;
    public Sprite GoldSprite;
    public Sprite SilverSprite;

    void Start()
    {
        if (null == GameData2.ListIQ)
            HelperXML2.LoadXMLData();

        StartCoroutine(Start_Init());
    }

    IEnumerator Start_Init()
    {
        // Polls every 0.1 s instead of painting at once, because the list can still be null or
        // empty right after the load call.
        while (null == GameData2.ListIQ || GameData2.ListIQ.Count <= 0)
        {
            yield return new WaitForSeconds(0.1f);
            Debug.Log("Start_Init等了一次");
        }

        for (int i = 0; i < LevelList.Length; i++)
        {
            int starNumber = GameData2.ListIQ[i].Star;

            // Without an argument, GetComponentsInChildren skips inactive children, so a star
            // image that is hidden when this runs is not found.
            Image[] imgArray = LevelList[i].GetComponentsInChildren<Image>();
            List<Image> imgList = new List<Image>(imgArray);
            var image1_List = imgList.Where(img => img.name == "Star_01");
            var image2_List = imgList.Where(img => img.name == "Star_02");
            var image3_List = imgList.Where(img => img.name == "Star_03");

            // First throws InvalidOperationException if an entry has no active child image named
            // Star_01, Star_02 or Star_03.
            Image image1 = image1_List.First();
            Image image2 = image2_List.First();
            Image image3 = image3_List.First();

            // Gold fills from the left. For example, 2 stars gives gold, gold, silver. Any value
            // outside 1–3, such as 0, leaves all three silver.
            if (1 == starNumber)
            {
                image1.GetComponent<Image>().sprite = GoldSprite;
                image2.GetComponent<Image>().sprite = SilverSprite;
                image3.GetComponent<Image>().sprite = SilverSprite;
            }
            else if (2 == starNumber)
            {
                image1.GetComponent<Image>().sprite = GoldSprite;
                image2.GetComponent<Image>().sprite = GoldSprite;
                image3.GetComponent<Image>().sprite = SilverSprite;
            }
            else if (3 == starNumber)
            {
                image1.GetComponent<Image>().sprite = GoldSprite;
                image2.GetComponent<Image>().sprite = GoldSprite;
                image3.GetComponent<Image>().sprite = GoldSprite;
            }
            else
            {
                image1.GetComponent<Image>().sprite = SilverSprite;
                image2.GetComponent<Image>().sprite = SilverSprite;
                image3.GetComponent<Image>().sprite = SilverSprite;
            }
        }
    }


    void Update()
    {
    }
}
