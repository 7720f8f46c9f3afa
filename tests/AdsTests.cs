using System;
using System.Diagnostics;
using System.IO;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using GoogleMobileAds.Api;
using UnityEngine;
using Xunit;

public class AdsTests
{
  /// <summary>Runs the ads web service stand-in where the proxy setting points, until disposed.</summary>
  static Process AdsService(int priority)
  {
    // The service gets the priority to answer with and the proxy's port to listen on, so the
    // game's HTTP request, which goes through http_proxy, reaches it.
    Process service = Process.Start("dotnet", $"{Path.Combine(AppContext.BaseDirectory, "AdsService.dll")} {priority} {Game.Proxy.Port}");
    // Tries to connect up to 100 times, 100 ms apart, so it waits about ten seconds before giving
    // up.
    for (int i = 0; i < 100; i++)
    {
      try
      {
        using (new TcpClient("127.0.0.1", Game.Proxy.Port)) return service;
      }
      catch (SocketException)
      {
        Thread.Sleep(100);
      }
    }
    // Kills the process before throwing so that a service that never opened its port does not
    // outlive the test.
    service.Kill();
    throw new TimeoutException("the ads web service did not start");
  }

  [Fact]
  public void TheServicesPrioritySetsHowOftenOptionalInterstitialsShow()
  {
    using Process service = AdsService(1);
    try
    {
      Game.Start();
      Game.Do("wait 1");
      Assert.Equal(1, DataManager.AdsPriority);
      // With priority 1 an optional interstitial shows both on choosing a mode and on going back,
      // as each assertion checks.
      Assert.Contains("ad: interstitial shown", Game.Do("PlayClassicGame"));
      Assert.Contains("ad: interstitial shown", Game.Do("BackToMainPanelBtn"));
    }
    finally
    {
      service.Kill();
    }
  }

  [Fact]
  public void WithNoAnswerThePriorityStaysFiveAndTheGameGoesOn()
  {
    Game.Start();
    // No service answers on the proxy port, so the response text is empty and parsing it fails
    // with a JsonException that the game logs and survives.
    Assert.Contains("JsonException", Game.Do("wait 1"));
    // Five is the value Game.Start resets the priority to, so a failed request leaves it
    // unchanged.
    Assert.Equal(5, DataManager.AdsPriority);
    Assert.Contains("panel SelectSnakePanel", Game.Do("PlayClassicGame"));
  }

  [Fact]
  public void AnInterstitialStopsGameTimeWhileOpenAndTheNextLoadsAfterItCloses()
  {
    Game.Start();
    // The interstitial is a private instance field of AdsManager, so reflection is the only way to
    // reach the ad the manager will show.
    FieldInfo interstitial = typeof(AdsManager).GetField("interstitial", BindingFlags.NonPublic | BindingFlags.Instance);
    var shown = (InterstitialAd)interstitial.GetValue(AdsManager.Instanse);
    // Starts at -1, a value the game never sets, so if the opening event never fired the assertion
    // fails.
    float timeScaleWhileOpen = -1;
    shown.OnAdOpening += (sender, args) => timeScaleWhileOpen = Time.timeScale;
    Assert.Contains("ad: interstitial shown", Game.Do("key Escape", "NoExitGameBTN"));
    Assert.Equal(0, timeScaleWhileOpen);
    // After the ad closes, time runs at normal speed again.
    Assert.Equal(1, Time.timeScale);
    var next = (InterstitialAd)interstitial.GetValue(AdsManager.Instanse);
    // The stub's Show clears the loaded flag, so a loaded ad can only be a new object that the
    // manager created and loaded after the close.
    Assert.NotSame(shown, next);
    Assert.True(next.IsLoaded());
  }
}
