public class ContentsArgument
{
	/// <summary>
	/// 送信元(A画面 or B画面など)
	/// </summary> 
	protected ContentTypes sender = ContentTypes.None;
	

	public ContentsArgument () {}
	
	//送信元(A画面 or B画面など)
	public ContentTypes Sender {
		get{ return sender; }
		set{ sender = value; }
	}

	//コピー
	public virtual ContentsArgument ArugumentCopy()
	{
		// Subclasses without their own override return a plain ContentsArgument that keeps only
		// Sender.
		ContentsArgument copyArugument = new ContentsArgument();

		copyArugument.Sender = sender;

		return copyArugument;
	}
	
}
