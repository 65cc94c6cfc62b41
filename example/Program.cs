// The shortest caller of DB3APIUS: example <scale ip> <file of PLU lines> [off]
using DB3APIUS;

if (args.Length < 2)
{
    Console.WriteLine("usage: example <scale ip> <file of PLU lines> [off]");
    return;
}
Directory.CreateDirectory(Path.Combine(AppContext.BaseDirectory, "Log"));
PluItem[] items = File.ReadAllLines(args[1]).Select(line => new PluItem(line)).ToArray();
Util util = new Util();
if (args.Length > 2 && args[2] == "off")
    util.SetLogOff(true);
// Returns at once; the sender thread keeps the program running until the batch is sent.
util.SendPluToScale(args[0], items);
