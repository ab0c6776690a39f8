/*
 * Holds money, elixir and exp amounts read as required ints; System.Serializable lets Unity
 * serialize it.
 */
using LitJson;
using UnityEngine;

[System.Serializable]
public class REM_STRUCT_ability_effect {
    public int money;
    public int elixir;
    public int exp;

    public REM_STRUCT_ability_effect(JsonData j)
    {
        Init(j);
    }
    public void Init(JsonData jsonData)
    {
        this.money = (int)jsonData["money"];
        this.elixir = (int)jsonData["elixir"];
        this.exp = (int)jsonData["exp"];
    }

}
