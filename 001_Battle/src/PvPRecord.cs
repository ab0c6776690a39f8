/*
 * Empty subclass that puts MenuRecordView under the global PvPRecord name.
 */
using UnityEngine;

using PvP.Menu.MenuRecordItem;
  
class PvPRecord : PvP.Menu.MenuRecordView {
}
