// Stand-in for the HTTP server library: decodes a multipart/form-data body; fields go into the
// form, and each file is saved under its own name in the folder the decoder was given.
using System;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;

namespace HttpServer.FormDecoders
{
    public class MultipartDecoder
    {
        private readonly string _savePath;

        /// <param name="savePath">folder that uploaded files are saved in</param>
        /// <param name="convertToRelativePath">false: a file field's value is the saved file's full path</param>
        public MultipartDecoder(string savePath, bool convertToRelativePath)
        {
            _savePath = savePath;
        }

        public HttpForm Decode(Stream stream, string contentType, Encoding encoding)
        {
            Match boundary = Regex.Match(contentType ?? string.Empty, "boundary=\"?([^\";]+)\"?");
            if (!boundary.Success)
            {
                throw new InvalidDataException("multipart boundary missing");
            }
            var data = new MemoryStream();
            stream.CopyTo(data);
            byte[] bytes = data.ToArray();
            byte[] delimiter = Encoding.ASCII.GetBytes("--" + boundary.Groups[1].Value);
            byte[] headerEnd = Encoding.ASCII.GetBytes("\r\n\r\n");

            var form = new HttpForm();
            int pos = IndexOf(bytes, delimiter, 0);
            while (pos >= 0)
            {
                int start = pos + delimiter.Length + 2;
                int next = IndexOf(bytes, delimiter, start);
                int headersEnd = IndexOf(bytes, headerEnd, start);
                if (next < 0 || headersEnd < 0 || headersEnd > next)
                {
                    break;
                }
                string headers = encoding.GetString(bytes, start, headersEnd - start);
                int contentStart = headersEnd + headerEnd.Length;
                int contentLength = next - 2 - contentStart;
                Match name = Regex.Match(headers, "[; ]name=\"?([^\";\r\n]*)");
                Match filename = Regex.Match(headers, "[; ]filename=\"?([^\";\r\n]*)");
                if (filename.Success)
                {
                    Directory.CreateDirectory(_savePath);
                    string file = Path.Combine(_savePath, Path.GetFileName(filename.Groups[1].Value));
                    using (var output = new FileStream(file, FileMode.Create))
                    {
                        output.Write(bytes, contentStart, contentLength);
                    }
                    form.Add(name.Groups[1].Value, file);
                }
                else
                {
                    form.Add(name.Groups[1].Value, encoding.GetString(bytes, contentStart, contentLength));
                }
                pos = next;
            }
            return form;
        }

        private static int IndexOf(byte[] data, byte[] pattern, int from)
        {
            for (int i = from; i <= data.Length - pattern.Length; i++)
            {
                int j = 0;
                while (j < pattern.Length && data[i + j] == pattern[j])
                {
                    j++;
                }
                if (j == pattern.Length)
                {
                    return i;
                }
            }
            return -1;
        }
    }
}
