/*
 * Subclasses PvP.MapEditScene without adding behaviour; its constructor is empty.
 */
using UnityEngine;
using PvP;


public class PvPMapEditScene : PvP.MapEditScene {
    public PvPMapEditScene() {
    }


}
