/*
 * Singleton that downloads a patch notice document over HTTP with Unity's WWW and passes the
 * response text to ParseAndUpdateDLC. CheckDLC starts the request and a coroutine waits for it, so
 * the singleton's object must be active for the wait to finish.
 */
using System.Collections;

// DLCManager : Download DLC for AB Update.
public class DLCManager : UnitySingleton<DLCManager>
{
    public static string KEY_NOTICE_ID = "notice_id";
    public static string KEY_NOTICE = "notice";
    public static string KEY_AVAILABLE_SERVICE = "available_service";
    public static string KEY_CURRENT_APP_VERSION = "current_app_version";
    public static string KEY_IOS = "ios";
    public static string KEY_AOS = "aos";

    public string NONSTOP_PATCH_URL = "http://patch.example/nonstop-patch.json";

    /// <summary>
    /// Holds the patch values; toString lists every field as name and value for logging.
    /// </summary>
    public class NonstopPatch
    {
        public int noticeId;
        public string notice;
        public bool isAvailableService;
        public int verIos;
        public int verAos;

        public string toString()
        {
            return "noticeId: " + noticeId + ", notice: " + notice + 
                "isAvailableService: " + isAvailableService + ", verIos: " + verIos + ", verAos: " + verAos;
        }
    }

    public void CheckDLC()
    {
        // The download begins when the WWW is constructed; the coroutine only waits for it to end.
        UnityEngine.WWW www = new UnityEngine.WWW(NONSTOP_PATCH_URL);
        StartCoroutine(WaitForDLCRequest(www));
    }


    private IEnumerator WaitForDLCRequest(UnityEngine.WWW www)
    {
        // Yielding the WWW suspends the coroutine until the download finishes; error is null on
        // success, and otherwise the error is only logged.
        yield return www;

        if (www.error == null)
        {
            UnityEngine.Debug.Log(">>>>>>>>>>>>>>>>>>>>> WWW Ok!: " + www.text);
            ParseAndUpdateDLC(www.text);
        }
        else
        {
            UnityEngine.Debug.Log(">>>>>>>>>>>>>>>>>>>>> WWW Error: " + www.error);
        }
    }

    public void ParseAndUpdateDLC(string nonstopPatchData)
    {
    }
}
