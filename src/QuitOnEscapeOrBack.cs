using UnityEngine;

public class QuitOnEscapeOrBack : MonoBehaviour
{

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape)) {
            #if !UNITY_WEBGL
            Application.Quit();
			#endif
        }
    }
}
