// Stand-in for Android starting the app: creates the phone, loads new App() and reads the
// person's commands from standard input, one a line, until quit or the end of the input.
using System;
using Android;

var phone = new Phone(Console.WriteLine);
phone.Start(() => new Dorrano.App());
string line;
while (!phone.Closed && (line = Console.ReadLine()) != null)
    phone.Command(line);
