using UnityEngine;

#if UNITY_5_3_OR_NEWER
using UnityEngine.SceneManagement;
#endif


public abstract class SceneManager : MonoBehaviour 
{
    protected       SceneManager()
    {
    }

    //------------------------------------------------------
    //  Event Function 들
    //------------------------------------------------------

    protected virtual void    Awake ()
    {
        Time.timeScale   = 1.0f;

        s_Instance       = this;
    }
    
    // 시작....
    protected virtual void  Start ()
    {
        GlobalFuntion.SetResolution(720, 1280);   //  Asset : 1280*720 사이즈로 제작 되었음.

        Screen.orientation = ScreenOrientation.AutoRotation;

        UIResolutionManager.Create();

        System.GC.Collect();
        Resources.UnloadUnusedAssets();
    }

    protected virtual void  OnDestroy()
    {
    }    

    public static void		SyncLoadScene(string sceneName)
    {
        Debug.Log(Time.time.ToString("0.00") + " : SceneManager.LoadScene() - entered");
        Debug.Log("SceneManager.LoadScene() - LoadLevel(" + sceneName + ")");
        UnityEngine.SceneManagement.SceneManager.LoadScene(sceneName);
    }

    public static AsyncOperation LoadScene(string sceneName)
    {
        if (sceneName == "02_Loading_InGame")
        {
            s_preSceneName = UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;
        }

        return UnityEngine.SceneManagement.SceneManager.LoadSceneAsync(sceneName);
    }

    public  static T           GetSceneManager<T>( ) where T  : SceneManager
    {
        return s_Instance as T;
    }

    public  static SceneManager GetSceneManager()
    {
        return s_Instance;
    }

    //------------------------------------------------------
    // 어플리케이션 종료를 요청한다.
    //------------------------------------------------------
    public  static          void                ApplicationQuit                    ( )
    {
        Application.Quit();
    }

	#region "Local Instance & Impl"
	private                   static SceneManager s_Instance      = null;
    public static string s_preSceneName = string.Empty;
    #endregion
}
