/*
 * Renders an XmlDocument as tab-indented text through an XmlWriter over a StringWriter.
 */
using System.IO;
using System.Xml;

public static class Xml_To_String
{
    public static string Xml_Document_To_String(XmlDocument xml_document)
    {
        using (StringWriter string_writer = new StringWriter())
        {
            XmlWriterSettings xml_writer_settings = new XmlWriterSettings
            {
                Indent = true,
                IndentChars = "\t"
            };
            using (XmlWriter writer = XmlWriter.Create(string_writer, xml_writer_settings))
            {
                xml_document.WriteTo(writer);
                // The writer buffers its output, so without this flush the string read from the
                // builder could come out cut short.
                writer.Flush();
                return string_writer.GetStringBuilder().ToString();
            }
        }
    }
}
