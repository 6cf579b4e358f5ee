/*
 * Base for formation display components. Subclasses override the empty load hooks, and
 * getPetPosition picks the pet's slot field for the formation type, falling back to the default
 * position.
 */
using UnityEngine;

public class CopyLoadHero:MonoBehaviour {

    public FormationType formationType;

    public virtual void loadRide() {

    }

    public virtual void loadHero() {

    }

    protected virtual void OnDestroy() {

    }

    protected int getPetPosition(User_pet p) {
        switch (formationType) {
            case FormationType.PIG:
                return p.positionPig;
            case FormationType.MAID:
                return p.positionMaid;
            case FormationType.LADDER:
                return p.positionLadder;
        }
        return p.position;
    }
}
