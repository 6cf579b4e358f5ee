/*
 * Holds a role's chosen layer group and health-bar layer setting.
 */
namespace LayerM
{
    public class LayerVo
    {
        public LayerData role;
        public LayerBloodUi bloodUi;
    }
}
