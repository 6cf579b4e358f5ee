/*
 * Callback interface that receives a StateTestCamera to create camera behaviour.
 */
using Battle.SMBehaviour.Common;
using Battle.Enum;

namespace Battle
{
    public interface IStateTestCamera
    {
        void IStateCameraCreate(StateTestCamera data);
    }
}
