// Stand-in for the Actipro Wizard's button state: whether a wizard page's button follows the wizard's default.
namespace ActiproSoftware.Wizard
{
    public enum WizardButtonEnabledDefault
    {
        Default,
        True,
        False,
    }
}
