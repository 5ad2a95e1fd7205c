// Stand-in for the NativeShare plug-in: no share sheet; Share prints what would be shared, and
// marks a file that is not there.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

public class NativeShare
{
    string m_Subject = string.Empty;
    string m_Title = string.Empty;
    string m_Text = string.Empty;
    List<string> m_Files = new List<string>();

    public NativeShare SetSubject(string subject)
    {
        m_Subject = subject ?? string.Empty;
        return this;
    }

    public NativeShare SetTitle(string title)
    {
        m_Title = title ?? string.Empty;
        return this;
    }

    public NativeShare SetText(string text)
    {
        m_Text = text ?? string.Empty;
        return this;
    }

    public NativeShare AddFile(string filePath, string mime = null)
    {
        // The game adds the same screenshot again at each share: it is listed once.
        if (!string.IsNullOrEmpty(filePath) && !m_Files.Contains(filePath))
            m_Files.Add(filePath);
        return this;
    }

    public void Share()
    {
        Debug.Log("[Share] subject: " + m_Subject + ", title: " + m_Title + ", text: " + m_Text
            + ", files: " + (m_Files.Count > 0 ? string.Join(", ", m_Files.Select(f => File.Exists(f) ? f : f + " (missing)")) : "none"));
    }
}
