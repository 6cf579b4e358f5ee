/*
 * Numbered blood UI layers 0 to 5, with Others last.
 */
namespace LayerM
{
    public enum LayerBloodUi
    {
	    Top=0,
	    MainRole=1,
	    LeftSide=2,
	    RightSideJ=3,
		RightSideY=4,
		Others =5
        
    }
}
