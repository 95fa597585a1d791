/*
 * Flickers between two stage backgrounds by fading the alpha of every SpriteRenderer under stage1
 * and stage2. Stage 1 starts hidden. GoEscenario1 flickers to leave stage 1 shown and stage 2
 * hidden; GoEscenario2 only acts once GoEscenario1 has run and flickers faster to leave stage 2
 * shown.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class StageSwapper : MonoBehaviour
{
    public Transform stage1;
    public Transform stage2;

    List<SpriteRenderer> stage1Sprites;
    List<SpriteRenderer> stage2Sprites;

    bool onStage1;

    private void Awake()
    {
        stage1Sprites = new List<SpriteRenderer>();
        stage2Sprites = new List<SpriteRenderer>();

        GetSprites(stage1, stage1Sprites);
        GetSprites(stage2, stage2Sprites);

        OcultaStage1();
    }

    void OcultaStage1()
    {
        for( int i = 0; i < stage1Sprites.Count; i++)
        {
            // Setting the whole color to white also drops any tint the sprite had, not just its
            // alpha.
            stage1Sprites[i].color = new Color(1, 1, 1, 0);
        }
    }

    void OcultaStage2()
    {
        for (int i = 0; i < stage2Sprites.Count; i++)
        {
            stage2Sprites[i].color = new Color(1, 1, 1, 0);
        }
    }

    void FadeStage1(float fadeValue, float timeFade) {

        for (int i = 0; i < stage1Sprites.Count; i++)
        {
            stage1Sprites[i].DOFade(fadeValue, timeFade);
        }
    }

    void FadeStage2(float fadeValue, float timeFade)
    {

        for (int i = 0; i < stage2Sprites.Count; i++)
        {
            stage2Sprites[i].DOFade(fadeValue, timeFade);
        }
    }

    public void GoEscenario1() {
        onStage1 = true;
        StartCoroutine(InvierteStages1());
    }

    public void GoEscenario2()
    {
        if (onStage1) {
            StartCoroutine(InvierteStages2());
        }
    }

    IEnumerator InvierteStages1() {

        yield return new WaitForSeconds(.5f);

        FadeStage1(1, 1.2f);
        FadeStage2(0, 1.2f);

        // Waiting 1.4 seconds lets each 1.2-second fade finish before the next one reverses it;
        // the three steps end with stage 1 at full alpha and stage 2 at zero.
        yield return new WaitForSeconds(1.4f);

        FadeStage1(0, 1.2f);
        FadeStage2(1, 1.2f);

        yield return new WaitForSeconds(1.4f);

        FadeStage1(1, 1.2f);
        FadeStage2(0, 1.2f);
    }

    IEnumerator InvierteStages2()
    {
        yield return new WaitForSeconds(.3f);

        FadeStage2(1, .5f);
        FadeStage1(0, .5f);

        // Same pattern with 0.5-second fades and 0.55-second waits, ending with stage 2 visible.
        yield return new WaitForSeconds(.55f);

        FadeStage2(0, .5f);
        FadeStage1(1, .5f);

        yield return new WaitForSeconds(.55f);

        FadeStage2(1, .5f);
        FadeStage1(0, .5f);
    }

    /// <summary>
    /// Appends the renderers of all descendants depth-first to the given list, without clearing it;
    /// the parent itself is not included.
    /// </summary>
    void GetSprites(Transform parent, List<SpriteRenderer> sprites)
    {

        for (int i = 0; i < parent.childCount; i++)
        {
            //Iterate all children
            Transform child = parent.GetChild(i);

            SpriteRenderer sprite = child.GetComponent<SpriteRenderer>();

            if (sprite != null)
            {
                sprites.Add(sprite);
            }

            //Check child is not empty
            if (child.childCount > 0)
                GetSprites(child, sprites);
        }
    }

    private void Update()
    {
        
    }
}
