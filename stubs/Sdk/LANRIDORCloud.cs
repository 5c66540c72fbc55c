// Stand-in for the company's cloud sheets service, which cannot be had here (there is no cloud):
// a book is read from its local fallback file <bookId>.json beside the binaries, on the next frame,
// as an answer from the service would come later.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

public static class LANRIDORCloud
{
    private static readonly Dictionary<string, JsonElement> books = new Dictionary<string, JsonElement>();

    /// <summary>
    /// Loads the book's local file and calls back with false: the data did not come from the cloud.
    /// </summary>
    public static void FetchBook(string bookId, Action<string, bool> callback)
    {
        NextFrame.Call("LANRIDORCloud", () =>
        {
            string path = Path.Combine(AppContext.BaseDirectory, bookId + ".json");
            books.Remove(bookId);
            if (File.Exists(path))
            {
                using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(path)))
                {
                    books[bookId] = doc.RootElement.Clone();
                }
            }
            callback(bookId, false);
        });
    }

    /// <summary>
    /// The sheet's rows, fields by name; null when the book or the sheet is missing.
    /// </summary>
    public static T[] ReadSheet<T>(string bookId, string sheet)
    {
        JsonElement book, rows;
        if (!books.TryGetValue(bookId, out book) || !book.TryGetProperty(sheet, out rows)) return null;
        return JsonSerializer.Deserialize<T[]>(rows.GetRawText(), new JsonSerializerOptions { IncludeFields = true });
    }
}
