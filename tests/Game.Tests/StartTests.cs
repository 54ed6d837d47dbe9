/*
 * Checks that the host program starts the game and connects the login as the user in the server
 * document. It also checks that a document that is missing or not valid JSON makes Main return 1,
 * print an error, and leave the login unconnected.
 */
using System;
using System.IO;
using EB.Sparx;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    public class StartTests : IDisposable
    {
        public void Dispose()
        {
            StandInEngine.Reset();
        }

        [Fact]
        public void StartConnectsTheHubAsTheDocumentsUser()
        {
            TestGame.Start();

            var login = Hub.Instance.LoginManager;
            Assert.Equal(SubSystemState.Connected, login.State);
            Assert.Equal("Bumblebee", login.LocalUser.Name);
            Assert.Equal(new Id(4242), login.LocalUserId);
            Assert.Equal("qa-7", login.ServerTag);
        }

        [Fact]
        public void HostReportsAMissingOrBrokenDocument()
        {
            var error = new StringWriter();
            var saved = Console.Error;
            // Redirects standard error so the host's messages can be checked. The finally block
            // puts the old writer back even if an assert fails.
            Console.SetError(error);
            try
            {
                Assert.Equal(1, Program.Main(new[] { Path.Combine(Path.GetTempPath(), "no-such-server.json") }));
                Assert.Contains("was not found", error.ToString());

                // Clears the state left by the first failed run before the second, so each call of
                // Main starts from nothing.
                StandInEngine.Reset();
                Assert.Equal(1, Program.Main(new[] { TestGame.WriteDocument("{ not json") }));
                Assert.Contains("is not a JSON object", error.ToString());
            }
            finally
            {
                Console.SetError(saved);
            }
            // Neither bad document may leave the login in the Connected state.
            Assert.NotEqual(SubSystemState.Connected, Hub.Instance.LoginManager.State);
        }
    }
}
