/*
 * One IQ level as HelperXML2 reads it: scene, time, best stars.
 */
namespace BaseData
{
    public class IQInfo
    {
        public string SceneName { get; set; }
        public float Time { get; set; }
        public int Star { get; set; }
    }
}
