// Stand-in for the game maker's ads web service, which can't be had: it listens on 127.0.0.1 and
// answers each request, whatever host a proxied request names, with a JSON array of one record
// with SnakeGameAds's fields. Usage: AdsService PRIORITY PORT
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;

string body = "[{\"ID\":\"1\",\"Name\":\"Snake\",\"Icon\":\"\",\"AppID\":\"snake.classic.or.retro.king\",\"Priority\":\"" +
  args[0] + "\",\"RateFlag\":\"0\",\"ExtraPeram\":\"\"}]";
var listener = new TcpListener(IPAddress.Loopback, int.Parse(args[1]));
listener.Start();
while (true)
{
  using TcpClient client = listener.AcceptTcpClient();
  using NetworkStream stream = client.GetStream();
  var request = new StreamReader(stream, Encoding.ASCII);
  // A GET has no body: the request ends at its first empty line.
  while (!string.IsNullOrEmpty(request.ReadLine())) { }
  stream.Write(Encoding.UTF8.GetBytes("HTTP/1.1 200 OK\r\nContent-Type: application/json\r\nContent-Length: " +
    Encoding.UTF8.GetByteCount(body) + "\r\nConnection: close\r\n\r\n" + body));
}
