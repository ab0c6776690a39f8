/// <summary>
/// Reuses composeScene.UnitDialogConfirmMaterials unchanged under the same name in the global
/// namespace.
/// </summary>
public class UnitDialogConfirmMaterials : composeScene.UnitDialogConfirmMaterials {
    public UnitDialogConfirmMaterials() {
    }
}
