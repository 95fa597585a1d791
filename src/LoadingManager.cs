using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Persistent singleton that changes scenes behind a fade to black or the comic loading screen, fades
/// locally inside a scene, and loads and unloads the floor's chunks additively.
/// </summary>
public class LoadingManager : MonoBehaviour {
    public enum LoadingType
    {
        Fade,
        Comic,
        LocalFade
    }

    public static LoadingManager Instance { get; set; }

    public bool isLoading;
    public bool isAnimating;

    [SerializeField]
    private Image fondoNegro;
    [SerializeField]
    private float fadeDuration = 0.5f;

    GlobalValues.ScenesNames lastChunk;

    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
        else if (Instance != this)
        {
            Destroy(gameObject);
            return;
        }

        DontDestroyOnLoad(gameObject);

        // Blank placeholder art: a full-screen black image whose alpha the fades drive.
        if (fondoNegro == null)
        {
            GameObject fondo = new GameObject("FondoNegro");
            fondo.transform.SetParent(transform);
            fondoNegro = fondo.AddComponent<Image>();
        }
        fondoNegro.color = new Color(0, 0, 0, 0);
    }

    /// <summary>
    /// Changes to that scene behind a fade (Fade) or the comic loading screen (Comic). A call while
    /// a load runs is ignored.
    /// </summary>
    public void Load(GlobalValues.ScenesNames scene, LoadingType type)
    {
        if (isLoading)
            return;

        isLoading = true;
        StartCoroutine(type == LoadingType.Comic ? ComicLoad(scene) : FadeLoad(scene));
    }

    /// <summary>
    /// LocalFade: to black and back without changing scene. isAnimating turns false once the screen
    /// is covered, isLoading once it is clear again.
    /// </summary>
    public void Load(LoadingType type)
    {
        if (isLoading)
            return;

        isLoading = true;
        isAnimating = true;
        StartCoroutine(LocalFade());
    }

    public void ChunkLoad(GlobalValues.ScenesNames chunk)
    {
        lastChunk = chunk;
        SceneManager.LoadScene(chunk.ToString(), LoadSceneMode.Additive);
    }

    public void ChunkUnload()
    {
        SceneManager.UnloadSceneAsync(lastChunk.ToString());
    }

    IEnumerator FadeLoad(GlobalValues.ScenesNames scene)
    {
        yield return Fade(1);
        SceneManager.LoadScene(scene.ToString());
        yield return null;
        yield return Fade(0);
        isLoading = false;
    }

    IEnumerator ComicLoad(GlobalValues.ScenesNames scene)
    {
        string escenaAnterior = SceneManager.GetActiveScene().name;
        yield return Fade(1);
        SceneManager.LoadScene(GlobalValues.ScenesNames.Loading.ToString());
        yield return null;

        LoadingSceneReferences[] references = FindObjectsOfType<LoadingSceneReferences>();
        if (references.Length > 0)
        {
            references[0].AddVinetas(escenaAnterior);
        }
        yield return Fade(0);
        // The comic clip's StartAnimating and EndAnimating events frame the time it is shown.
        while (references.Length > 0 && references[0] != null && references[0].isAnimating)
        {
            yield return null;
        }

        yield return Fade(1);
        SceneManager.LoadScene(scene.ToString());
        yield return null;
        yield return Fade(0);
        isLoading = false;
    }

    IEnumerator LocalFade()
    {
        yield return Fade(1);
        isAnimating = false;
        yield return null;
        yield return Fade(0);
        isLoading = false;
    }

    IEnumerator Fade(float alpha)
    {
        float inicio = fondoNegro.color.a;
        for (float t = 0; t < fadeDuration; t += Time.deltaTime)
        {
            fondoNegro.color = new Color(0, 0, 0, inicio + (alpha - inicio) * t / fadeDuration);
            yield return null;
        }
        fondoNegro.color = new Color(0, 0, 0, alpha);
    }
}
