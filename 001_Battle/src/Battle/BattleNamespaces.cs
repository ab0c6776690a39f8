// Namespaces that battle files import but use nothing from (ConfirmStatePhase1: GameMath,
// EffectDataLibrary: FroggyLowLevel.gui, MOTION_EVENT_DATA/UnitMotionDatabase: tbdata, ModelObject:
// Elements, RelativeGridRange: Single.Object, BattlePhase: OperationParameterTable); a namespace
// exists only with a type in it, so each holds an empty marker class.
namespace GameMath { internal static class NamespaceMarker { } }
namespace FroggyLowLevel.gui { internal static class NamespaceMarker { } }
namespace tbdata { internal static class NamespaceMarker { } }
namespace Elements { internal static class NamespaceMarker { } }
namespace Single.Object { internal static class NamespaceMarker { } }
namespace OperationParameterTable { internal static class NamespaceMarker { } }
// NHandleMainBattleFailedSingle imports the network library's client namespaces; nothing is used from them.
namespace ZALVANOClient { internal static class NamespaceMarker { } }
namespace ZALVANOClient.Request { internal static class NamespaceMarker { } }
namespace ZALVANOClient.Responce { internal static class NamespaceMarker { } }
// Imported but unused by the battle's other-version files (BattleMissionStartPhase, BattleMissionFailedPhase,
// BattleTutorialSystem: Map, Message, SMARTPHONE.UI; CoopBattle*Phase: page.multi, Common.BattleTerrains,
// HeartLoad, Holiday; BattleMovePhase: Battle.StateAdditionalData; BattleEffectLoadDataManager: FroggyLowLevel.utility(.FilePath)).
namespace Map { internal static class NamespaceMarker { } }
namespace Message { internal static class NamespaceMarker { } }
namespace SMARTPHONE.UI { internal static class NamespaceMarker { } }
namespace page.multi { internal static class NamespaceMarker { } }
namespace Common.BattleTerrains { internal static class NamespaceMarker { } }
namespace HeartLoad { internal static class NamespaceMarker { } }
namespace Holiday { internal static class NamespaceMarker { } }
namespace Battle.StateAdditionalData { internal static class NamespaceMarker { } }
namespace FroggyLowLevel.utility.FilePath { internal static class NamespaceMarker { } }
