using System;

// Example: create the work buffer, use it, dispose it (a second Dispose is safe).
class Program
{
    static void Main()
    {
        SelnodorUtil util = new SelnodorUtil();
        Console.WriteLine("SelnodorUtil created");
        util.Dispose();
        Console.WriteLine("Disposed");
        util.Dispose();
        Console.WriteLine("Disposed again: no double free");
    }
}
