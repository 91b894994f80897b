using System.IO;
using System.Text;

public class TextFileReader
{
    /// <summary>
    /// Joins the non-empty lines with "/", so the lines "a", "", "b" give "a/b". An empty file
    /// returns an empty string.
    /// </summary>
    public string ReadFile(string filePath)
    {
        string _entry, _total = string.Empty;
        using(StreamReader _st = new StreamReader(filePath, Encoding.UTF8))
        {
            while((_entry = _st.ReadLine()) != null) //Read all lines...
            {
                if(_entry.Length < 1) //Not used unless there is data in it.
                    continue;
                if(_total.Length > 0) //Separate from other lines.
                    _total += "/";

                _total += _entry;
            }
            _st.Close();

            return _total;
        }
    }
}
