using System;
using System.Threading.Tasks;
using Microsoft.AspNet.SignalR;
using Microsoft.AspNet.SignalR.Client;
using Microsoft.AspNet.SignalR.Hubs;
using Microsoft.Owin.Cors;
using Microsoft.Owin.Hosting;
using Owin;
using Xunit;

namespace BackEnd.Tests.SignalRServer
{
    public class SignalRServerPayload
    {
        public string Group { get; set; }
        public int A { get; set; }
        public int B { get; set; }
    }

    public class SignalRServerTestHub : Hub
    {
        public int Add(SignalRServerPayload payload)
        {
            Groups.Add(Context.ConnectionId, payload.Group);
            ((IClientProxy)Clients.Group(payload.Group)).Invoke("Added", payload);
            return payload.A + payload.B;
        }

        public void Fail(string text)
        {
            throw new InvalidOperationException(text);
        }
    }

    public class SignalRServerTestStartup
    {
        public void Configuration(IAppBuilder app)
        {
            app.UseCors(CorsOptions.AllowAll);
            app.MapSignalR(new HubConfiguration { EnableDetailedErrors = true });
        }
    }

    /// <summary>The real SignalR 2 client against the stand-in server.</summary>
    public class SignalRServerTests
    {
        private static async Task<T> Within<T>(Task<T> task)
        {
            Assert.Same(task, await Task.WhenAny(task, Task.Delay(15000)));
            return await task;
        }

        private static IDisposable StartServer(string url)
        {
            GlobalHost.DependencyResolver.Register(typeof(SignalRServerTestHub), () => new SignalRServerTestHub());
            return WebApp.Start<SignalRServerTestStartup>(url);
        }

        [Fact]
        public async Task ClientInvokesHubMethodAndReceivesGroupMessage()
        {
            using (StartServer("http://localhost:50300"))
            using (var connection = new HubConnection("http://localhost:50300"))
            {
                IHubProxy proxy = connection.CreateHubProxy("SignalRServerTestHub");
                var received = new TaskCompletionSource<SignalRServerPayload>();
                proxy.On<SignalRServerPayload>("Added", p => received.TrySetResult(p));
                await Within(connection.Start().ContinueWith(t => { t.Wait(); return true; }));

                int sum = await Within(proxy.Invoke<int>("add", new SignalRServerPayload { Group = "g1", A = 2, B = 3 }));

                Assert.Equal(5, sum);
                SignalRServerPayload payload = await Within(received.Task);
                Assert.Equal("g1", payload.Group);
                Assert.Equal(3, payload.B);
            }
        }

        [Fact]
        public async Task HubErrorsReachTheCaller()
        {
            using (StartServer("http://localhost:50301"))
            using (var connection = new HubConnection("http://localhost:50301"))
            {
                IHubProxy proxy = connection.CreateHubProxy("SignalRServerTestHub");
                await Within(connection.Start().ContinueWith(t => { t.Wait(); return true; }));

                var thrown = await Within(proxy.Invoke("Fail", "boom").ContinueWith(t => t.Exception.GetBaseException()));
                Assert.Equal("boom", thrown.Message);
                thrown = await Within(proxy.Invoke("NoSuchMethod").ContinueWith(t => t.Exception.GetBaseException()));
                Assert.Contains("NoSuchMethod", thrown.Message);
            }
        }
    }
}
