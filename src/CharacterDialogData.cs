using UnityEngine;



[CreateAssetMenu(fileName = "DonVerga", menuName = "Data/DialogueBlock", order = 1)]
public class CharacterDialogData : ScriptableObject
{
    //nombre del json que contiene el texto a mostrar en pantalla
    public string jsonFileName;
    //fondo que va a usar para el dialogo
    public Sprite backgroundSprite;
    //stills que va a mostrar durantes sus dialogos
    public Sprite[] dialogueStills;
    //un array con todos los bloques de dialogo dentro de este dialogo
    public BloqueInfo[] bloques;
    
    //obtiene el bloque de dialogo segun su key
    public BloqueInfo GetBloqueByKey(int _key)
    {
        // Linear search; with duplicate keys the first block in the array wins.
        for (int i = 0; i < bloques.Length; i++) if (bloques[i].keyBloque == _key) return bloques[i];

        Debug.LogError("No se encontro el bloque, contacte con su programador local " + _key);
        // An unknown key is logged and returns null.
        return null;
    }

    public Sprite GetStill(int _value)
    {
        // _value must be a valid index into dialogueStills, or this throws.
        return dialogueStills[_value];
    }
}

[System.Serializable]
public class BloqueInfo
{
    public enum Tipo { Pregunta, Respuesta, PreguntaEspecial }
    public enum TipoGlobo { Normal, Pensamiento, accion }

    public int keyBloque;
    public Tipo miTipo;
    public TipoGlobo[] globosSprites;
    public int stillToUse;
    public string npcQuestionKey;
    public string[] textKeys;
    /// <summary>
    /// Indexed by the chosen option, so it needs one entry per option; answer blocks only use index
    /// 0.
    /// </summary>
    public int[] nextBloque;

    public int GetCantidadPreguntas()
    {
        return textKeys.Length;
    }

    public int GetBloquesParaContinuar()
    {
        return nextBloque.Length;
    }
}
