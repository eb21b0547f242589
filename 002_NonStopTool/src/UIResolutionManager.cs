using UnityEngine;

// 씬이 바뀌어도 남는 해상도 관리자 : 화면 크기가 바뀌면(회전 등) 720*1280 비율을 다시 맞춘다.
public class UIResolutionManager : MonoBehaviour
{
    static UIResolutionManager s_Instance = null;

    int m_nWidth = 0;
    int m_nHeight = 0;

    public static void Create()
    {
        if (s_Instance != null)
            return;

        GameObject obj = new GameObject("UIResolutionManager");
        DontDestroyOnLoad(obj);
        s_Instance = obj.AddComponent<UIResolutionManager>();
    }

    void Update()
    {
        if (m_nWidth == Screen.width && m_nHeight == Screen.height)
            return;

        // 처음 한 번은 SceneManager가 이미 맞췄으므로 크기만 기억한다.
        if (m_nWidth != 0)
            GlobalFuntion.SetResolution(720, 1280);

        m_nWidth = Screen.width;
        m_nHeight = Screen.height;
    }
}
