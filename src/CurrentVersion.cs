public class CurrentVersion {
	
	// DO NOT EDIT - Automatically generated
	public const string VERSION = "1.3.1";
    public const string GITHASH = "5cde7cd02f07043d6977dafd7cdbf564d075eb74";
	// DO NOT EDIT - Automatically generated
}
