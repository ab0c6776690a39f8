/*
 * Concrete battle entry type adding only a public parameterless constructor to Battle.Main.
 */
using Battle;

public class BattleMain : Battle.Main {
    public BattleMain() {}
}
