// Console front of the stand-in phone: `dotnet run --project stubs/Device [-- --data DIR]`, one command a line on stdin.
using System;
using System.Globalization;
using System.Linq;
using Android.Host;

var dataIndex = Array.IndexOf(args, "--data");
using var device = new Device(dataIndex >= 0 && dataIndex + 1 < args.Length ? args[dataIndex + 1] : ".data/device");

void Do(Action action)
{
	try
	{
		action();
	}
	catch (Exception e)
	{
		Console.WriteLine("error: " + (Environment.GetEnvironmentVariable("DEBUG") != null ? e.ToString() : e.Message));
	}
	Console.WriteLine(device.Screen());
}

Do(device.Launch);
string line;
while ((line = Console.ReadLine()) != null)
{
	var words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
	if (words.Length == 0)
	{
		continue;
	}
	string Rest(int from) => string.Join(' ', words.Skip(from));
	int Number(int i) => int.Parse(words[i], CultureInfo.InvariantCulture);
	if (words[0] == "quit")
	{
		break;
	}
	Console.WriteLine("> " + line.Trim());
	Do(() =>
	{
		switch (words[0])
		{
			case "tap": device.Tap(words[1]); break;
			case "type": device.Type(words[1], Rest(2)); break;
			case "page": device.Page(words[1], Number(2)); break;
			case "swipe": device.Swipe(words[1] == "left"); break;
			case "doubletap": device.DoubleTap(words[1]); break;
			case "menu": device.Menu(Rest(1)); break;
			case "choose": device.Choose(Number(1)); break;
			case "time": device.Time(Number(1), Number(2)); break;
			case "back": device.Back(); break;
			case "wait": device.Wait(double.Parse(words[1], CultureInfo.InvariantCulture)); break;
			case "alarms": device.FireAlarms(); break;
			case "notification": device.OpenNotification(Number(1)); break;
			case "start": device.Start(words[1], words.Skip(2).ToArray()); break;
			case "screen": break;
			default: throw new ArgumentException("unknown command " + words[0]);
		}
	});
}
