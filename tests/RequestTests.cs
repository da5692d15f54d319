/*
 * Starts a local TestServer and queues four WWWRequestTasks through TaskManager: a GET, a form
 * POST, a string POST and a path the server lacks. Frames then run until each callback has fired,
 * and the test checks the body or error text each one was given.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class RequestTests
{
	[Fact]
	public void RequestTasksGetPostAndHandBackTheBodyOrTheError()
	{
		using var server = new TestServer();
		server.Add("/hello", "hi");
		var answers = new Dictionary<string, List<string>>();
		void Send(string name, WWWRequestTask task)
		{
			answers[name] = new List<string>();
			TaskManager.Instance.AddTask(task, 0, null, TaskManager.TimeoutMode.Unscaled);
		}
		var form = new WWWForm();
		form.AddField("name", "ann");
		Send("get", new WWWRequestTask(server.Url + "hello", (WWWForm)null, body => answers["get"].Add(body)));
		Send("form", new WWWRequestTask(server.Url + "form", form, body => answers["form"].Add(body)));
		Send("data", new WWWRequestTask(server.Url + "data", "payload ü", body => answers["data"].Add(body)));
		Send("missing", new WWWRequestTask(server.Url + "missing", (WWWForm)null, body => answers["missing"].Add(body)));
		// Right after AddTask no callback has run; answers only arrive as frames run.
		Assert.All(answers.Values, Assert.Empty);

		// Runs frames until every list holds an answer, giving up after 10.
		Assert.True(Scene.RunFramesUntil(() => answers.Values.All(a => a.Count > 0), 10));
		// One more frame, after which each list must still hold exactly one entry, so no callback
		// fires twice.
		MonoBehaviour.RunFrame(0.1f);

		Assert.Equal(new[] { "hi" }, answers["get"]);
		// The server echoes POST bodies, so this is the encoded form as sent.
		Assert.Equal(new[] { "name=ann" }, answers["form"]);
		Assert.Equal(new[] { "payload ü" }, answers["data"]);
		// The missing path's 404 reaches the same callback as this status text.
		Assert.Equal(new[] { "404 Not Found" }, answers["missing"]);
	}
}
