/*
 * Serializable score for one level, stamped with local time in round-trip "o" format under
 * invariant culture so it parses back; for display, the date is reformatted to seconds.
 */
using System;
using System.Globalization;

[Serializable]
public struct Score {
  private const string m_Date_Format_Serialization = "o";
  private const string m_Date_Format_Display = "yyyy-MM-dd HH:mm:ss";

  public string m_Level;
  
  public string m_Date;
  
  public int    m_Score;

  public Score (string level, int score) {
    m_Level = level;
    m_Score = score;
    m_Date  = DateTime.Now.ToString (m_Date_Format_Serialization, CultureInfo.InvariantCulture.DateTimeFormat);
  }


  public string Get_Date_Display () {
    DateTimeOffset date_parsed;
    if ( DateTimeOffset.TryParseExact ( m_Date, m_Date_Format_Serialization, 
                                        CultureInfo.InvariantCulture.DateTimeFormat, 
                                        DateTimeStyles.None, 
                                        out date_parsed ) ) {
      return date_parsed.ToString (m_Date_Format_Display);
    }
    // If parsing fails, the stored string is shown unchanged.
    return m_Date;
  }
}
