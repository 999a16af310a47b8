/*
 * Downloads an asset bundle from the Android URL, using the cache with version 1. After a
 * three-second pause it loads the bundle's first scene by its file name; if the download fails,
 * the error is printed instead.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.IO;
using UnityEngine.SceneManagement;
public class SceneLoader : MonoBehaviour {
    
    [SerializeField]
    private string androidUrl;
    [SerializeField]
    private string iOSUrl;
    WWW www;
    // Start is called before the first frame update
    void Start () {
        www = new WWW ( androidUrl );
        StartCoroutine ( WaitForReq ( www ) );
    }
   

    IEnumerator WaitForReq ( WWW www ) {
        // Version 1 lets a cached copy stored with that version be reused instead of downloaded
        // again.
        www = WWW.LoadFromCacheOrDownload ( androidUrl , 1);
        yield return www;
        AssetBundle bundle = www.assetBundle;
        if ( www.error == null ) {
            string[] scenes = bundle.GetAllScenePaths (  );
            print ( Path.GetFileNameWithoutExtension ( scenes[0] ) );
            yield return new WaitForSeconds ( 3 );
              SceneManager.LoadSceneAsync ( Path.GetFileNameWithoutExtension ( scenes[0] ) );
        } else print ( www.error );

    }
    private void Update ()  {
        print ( www.progress );
    }
}
