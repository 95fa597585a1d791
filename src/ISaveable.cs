/*
 * Contract for objects that save and load their own data.
 */
using UnityEngine;

public interface ISaveable
{
    void SaveData();
    void LoadData();
}
