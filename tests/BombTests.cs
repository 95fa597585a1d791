/*
 * Checks the bomb mini-game on the stub player. A BombaVManager with four BombaV children shows
 * its first bomb as Bomba_LeftDown. A Z tap and the fighter's ParticulaHit clear that bomb, and
 * half-second runs bring up the next bomb, whose miss through CheckBomb costs ten life.
 */
using UnityEngine;
using Xunit;

public class BombTests
{
    [Fact]
    public void APunchClearsItsShownBombAndAMissedBombHitsForTen()
    {
        Player.Reset();
        Host.Managers();
        FightingState pato = Fighter.Make();
        GameObject manager = Host.Make("Bombas");
        manager.AddComponent<BombaVManager>();
        var bombas = new BombaV[4];
        for (int i = 0; i < bombas.Length; i++)
        {
            GameObject go = Host.Make("Bomba", manager.transform);
            go.AddComponent<Animator>();
            bombas[i] = go.AddComponent<BombaV>();
            bombas[i].fightingStatePlayer = pato;
            go.SetActive(true);
        }
        manager.SetActive(true);
        Player.Frame();
        Assert.True(bombas[0].gameObject.activeSelf);
        Assert.True(bombas[0].GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Bomba_LeftDown"));

        Host.Tap(KeyCode.Z);
        pato.ParticulaHit();
        Assert.False(bombas[0].gameObject.activeSelf);
        Assert.Equal(EstadoBomba.Inactivo, bombas[0].GetEstado());

        Player.Run(0.5f);
        Assert.True(bombas[1].gameObject.activeSelf);
        bombas[1].CheckBomb();
        // 90 is what remains once the missed bomb takes its ten.
        Assert.Equal(90, pato.Life);
        Assert.False(bombas[1].gameObject.activeSelf);

        Player.Run(0.5f);
        Assert.True(bombas[0].gameObject.activeSelf);
        Assert.Equal(EstadoBomba.Esperando, bombas[1].GetEstado());
    }
}
