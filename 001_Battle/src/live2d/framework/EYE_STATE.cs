namespace live2d.framework
{
	/// <summary>
	/// The states run in blink order from first, through interval, closing and closed, to opening.
	/// </summary>
	enum EYE_STATE
	{
		
		STATE_FIRST,    //初期状態
		STATE_INTERVAL, //まばたきしていない状態
		STATE_CLOSING,  //まぶたが閉じていく最中
		STATE_CLOSED,   //まぶたが閉じている状態
		STATE_OPENING   //まぶたが開いていく最中
	}
}
