/*
 * Loads the list of promoted games from a JSON config in a lazy way. The path depends on
 * CurrentConfig. The first read of SpreadUIList picks the path, parses it through
 * ConfigManagerByJson and caches the list. A later change to CurrentConfig does not reload an
 * already cached list.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIMoreGameConfig : Singleton<UIMoreGameConfig>
{
    private string _configPath;
    private List<SpreadUINode> _spreadUIList;
    public List<SpreadUINode> SpreadUIList
    {
        get
        {
            if (_spreadUIList == null)
            {
                switch (CurrentConfig)
                {
                    case Config.Oppo:
                        _configPath = "Config/Oppo/SpreadUIConfig";
                        break;
                    case Config.Vivo:
                        _configPath = "Config/Vivo/SpreadUIConfig";
                        break;
                    case Config.XiaoMi:
                        _configPath = "Config/XiaoMi/SpreadUIConfig";
                        break;
                    case Config.Huawei:
                        _configPath = "Config/Huawei/SpreadUIConfig";
                        break;
                    // Any value outside the four cases falls back to the Oppo path.
                    default:
                        _configPath = "Config/Oppo/SpreadUIConfig";
                        break;
                }
                _spreadUIList = new List<SpreadUINode>();
                var sudata = ConfigManagerByJson.AnalysisJson<SpreadUIData>(_configPath);

                // This replaces the empty list created just above with the parsed one.
                _spreadUIList = sudata.SpreadUIList;
            }
            return _spreadUIList;
        }
    }

    public enum Config
    {
        Oppo,
        Vivo,
        XiaoMi,
        Huawei
    }
    /// <summary>
    /// Defaults to Vivo, so it must be changed before the first SpreadUIList read to take effect.
    /// </summary>
    public Config CurrentConfig = Config.Vivo;
}
