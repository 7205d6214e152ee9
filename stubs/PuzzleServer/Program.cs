// Stand-in for the game's daily puzzle server, which can't be had here: a plain replacement that
// listens on 127.0.0.1 at the port given on its command line and answers
// GET /cgi-bin/Hixitt/GetDailyPuzzle.php?puzzleDate=yyyy-MM-dd&rng=N with the date, the hidden
// word, the shift count and the six puzzle words in slot order, comma separated. Each date's
// puzzle is made once by the game's own generator.
using System;
using System.Collections.Generic;
using System.Net;
using System.Text;

public static class Program
{
    public static void Main(string[] args)
    {
        int port = args.Length > 0 ? int.Parse(args[0]) : 8080;
        var puzzles = new Dictionary<string, string>();
        HttpListener listener = new HttpListener();
        listener.Prefixes.Add($"http://127.0.0.1:{port}/");
        listener.Start();
        Console.WriteLine($"Puzzle server stand-in listening on http://127.0.0.1:{port}/");
        while (true)
        {
            HttpListenerContext context = listener.GetContext();
            string date = context.Request.QueryString["puzzleDate"];
            string reply = "";
            int status = 404;
            if (context.Request.Url.AbsolutePath == "/cgi-bin/Hixitt/GetDailyPuzzle.php" && DateTime.TryParse(date, out _))
            {
                if (!puzzles.TryGetValue(date, out reply))
                {
                    HixittPuzzle puzzle = new HixittPuzzle();
                    List<string> tokens = new List<string> { date, puzzle.HixittWord, puzzle.NumberOfShifts.ToString() };
                    tokens.AddRange(puzzle.PuzzleWords);
                    reply = string.Join(",", tokens).ToLower();
                    puzzles[date] = reply;
                }
                status = 200;
            }
            Console.WriteLine($"{context.Request.Url.PathAndQuery} -> {status} {reply}");
            byte[] body = Encoding.UTF8.GetBytes(reply);
            context.Response.StatusCode = status;
            context.Response.OutputStream.Write(body, 0, body.Length);
            context.Response.Close();
        }
    }
}
