/*
 * Loads the IQ test levels into GameData2.ListIQ and keeps each level's best stars. The level list
 * is Resources/Config/IQTest.xml; the stars are saved in persistentDataPath/IQTestStars.xml, in the
 * same form with SceneName and Star attributes.
 */
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Xml.Linq;
using UnityEngine;
using BaseData;

public static class HelperXML2
{
    /// <summary>
    /// Rebuilt from persistentDataPath on each access.
    /// </summary>
    private static string StarsPath
    {
        get { return Application.persistentDataPath + "/IQTestStars.xml"; }
    }

    /// <summary>
    /// Builds a fresh list each call and replaces ListIQ; list order follows the Level elements and
    /// gives VCUpdate's index.
    /// </summary>
    public static void LoadXMLData()
    {
        List<IQInfo> list = new List<IQInfo>();

        TextAsset asset = Resources.Load<TextAsset>("Config/IQTest");
        // A missing config leaves the list empty, and saved stars then match nothing.
        if (asset == null)
        {
            Debug.LogError("HelperXML2: Config/IQTest not found");
        }
        else
        {
            XDocument doc = XDocument.Parse(asset.text);
            foreach (XElement level in doc.Root.Elements("Level"))
            {
                IQInfo info = new IQInfo();
                info.SceneName = (string)level.Attribute("SceneName");
                // Invariant culture makes "1.5" parse the same on every device locale; a missing
                // Time attribute makes float.Parse throw.
                info.Time = float.Parse((string)level.Attribute("Time"), CultureInfo.InvariantCulture);
                info.Star = 0;
                list.Add(info);
            }
        }

        if (File.Exists(StarsPath))
        {
            XDocument stars = XDocument.Parse(File.ReadAllText(StarsPath));
            foreach (XElement level in stars.Root.Elements("Level"))
            {
                string sceneName = (string)level.Attribute("SceneName");
                int star = int.Parse((string)level.Attribute("Star"), CultureInfo.InvariantCulture);
                // Matched by SceneName: saved names absent from the config are ignored, and a
                // later duplicate in the file overwrites an earlier one.
                foreach (IQInfo info in list)
                {
                    if (info.SceneName == sceneName)
                    {
                        info.Star = star;
                    }
                }
            }
        }

        GameData2.ListIQ = list;
    }

    // iqIndex is 1-based. The best result is kept.
    public static void VCUpdate(int iqIndex, int star)
    {
        if (GameData2.ListIQ == null)
        {
            LoadXMLData();
        }
        // For iqIndex 3 this reads the third level; 0 or a value past the list's count throws.
        IQInfo info = GameData2.ListIQ[iqIndex - 1];
        if (star > info.Star)
        {
            info.Star = star;
        }

        // The file is rewritten on every call, even when the star did not improve.
        SaveStars();
    }

    /// <summary>
    /// Rewrites the whole file from ListIQ, levels with 0 stars included; Time is not saved.
    /// </summary>
    private static void SaveStars()
    {
        XElement root = new XElement("IQTest");
        foreach (IQInfo info in GameData2.ListIQ)
        {
            root.Add(new XElement("Level",
                new XAttribute("SceneName", info.SceneName),
                new XAttribute("Star", info.Star.ToString(CultureInfo.InvariantCulture))));
        }
        File.WriteAllText(StarsPath, new XDocument(root).ToString(), Encoding.UTF8);
    }
}
