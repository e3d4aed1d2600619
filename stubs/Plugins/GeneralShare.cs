// Stands in for the device's share sheet (GeneralShare): keeps what was shared.
using System.Collections.Generic;

public class GeneralShare
{
	public class Shared
	{
		public string subject;
		public string body;
	}

	// Everything handed to the share sheet, oldest first.
	public static readonly List<Shared> SharedTexts = new List<Shared>();

	public void shareText(string subject, string body)
	{
		Shared s = new Shared();
		s.subject = subject;
		s.body = body;
		SharedTexts.Add(s);
	}
}
