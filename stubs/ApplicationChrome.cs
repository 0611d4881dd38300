// Stand-in for the ApplicationChrome plug-in (Android status and navigation bars): the states are
// kept, nothing is shown.
public static class ApplicationChrome {
	public enum States { Unknown, Visible, VisibleOverContent, TranslucentOverContent, Hidden }

	public static States statusBarState { get; set; }
	public static States navigationBarState { get; set; }
}
