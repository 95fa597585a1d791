/// <summary>
///PARA KIL
/// </summary>
public enum KilAtaques
{
    LeftPunch,
    RightPunch,
    SlowUppercut,
    LeftUppercut,
    RightUppercut,
    FastLeft,
    FastRight,
    LeftHang,
    RightHang
}

/// <summary>
/// Members take implicit integers in declared order, so reordering changes their numeric values.
/// </summary>
public enum PizziAtaques
{
    //los estados en orden de todo el combo
    LolaLangosta, LolaSopaLadoL, LolaSopaLadoR, LolaSopaLadoLFast, LolaSopaLadoRFast, LolaFrente, LolaDosLados,
    LolaFrenteFast, LolaLangostaFast,SopaLConcatenada, SopaRConcatenada, LangostaConcatenada, FrenteConcatenado,
    FrenteFastConcatenado, LangostaFastConcatenado, SopaFastLConcatenado, SopaFastRConcatenado,Langosta,Frente,FrenteFast,SopaL,SopaR,SopaFastL,SopaFastR,LangostaFast,
}



// Estado general para todos los ataques
public enum KilEstados
{
    /// <summary>
    /// Fighting is 0, the value of an unset field of this type.
    /// </summary>
    Fighting, Dizzy, StandBy, Muerto
}

//para Pizzi

public enum PizziEstados
{
    /// <summary>
    /// Disgust is 0, the value of an unset field of this type.
    /// </summary>
    Disgust, Oliendo, Cocinando, Enojado, Peleando, Dizzy, Pensando, Muerto
}
