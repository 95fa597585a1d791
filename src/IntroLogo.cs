using UnityEngine;

/// <summary>
/// Start screen that hides the cursor, starts menu music and shows the intro video after one
/// second.
/// </summary>
public class IntroLogo : MonoBehaviour {

    const string metodoEmpieza = "Empieza";
    public GameObject videoIntro;

    // Use this for initialization
    void Start()
    {
        Cursor.visible = false;
        MusicManager.Instance.PlayMusic(GlobalValues.Musica.Menu);
        // Invoke looks the method up by name, so renaming Empieza without this constant breaks the
        // call silently.
        Invoke(metodoEmpieza, 1);
    }

    void Empieza()
    {
        videoIntro.gameObject.SetActive(true);
    }

    // Update is called once per frame
    void Update()
    {

    }
}
