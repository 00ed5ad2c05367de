/*
 * Sends API requests through RequestController against the test server. Send creates a controller
 * and starts its coroutine, and tests then read its finished, error and result fields. The last
 * test checks Api's static code helpers.
 */
using UnityEngine;
using Xunit;

public class RequestControllerTests : GameTest
{
	public RequestControllerTests() { Scenes.UIRoot(); }

	static RequestController Send(Api.RequestApi api)
	{
		var req = RequestController.Create(api);
		req.StartCoroutine(req.SendRequest());
		return req;
	}

	[Fact]
	public void ASecondRequestWhileOneIsAliveIsRefused()
	{
		var group = new GameObject("Canvas", typeof(Canvas)).AddComponent<CanvasGroup>();
		var first = Send(Api.RequestApi.GetServerTime);
		Assert.False(group.interactable || TouchController.Instance.isTouchEnable);
		var second = Send(Api.RequestApi.GetServerTime);
		// The refusal is immediate: the second controller has finished with an Exit error before
		// any frame runs.
		Assert.True(second.finished);
		Assert.True(second.error);
		Assert.Equal(RequestController.ErrorType.Exit, second.errorType);
		Assert.True(RunUntil(() => first.finished));
		Assert.False(first.error);
		Assert.Contains("datetime", first.result);
		Assert.True(group.interactable && TouchController.Instance.isTouchEnable);
	}

	[Fact]
	public void NonZeroFailedGivesApiFailedWithItsCode()
	{
		// A fresh player is unknown to the server, so the draw fails with the unregistered-user
		// code, carried as the string "4".
		var req = Send(Api.RequestApi.DrawGacha);
		Assert.True(RunUntil(() => req.finished));
		Assert.True(req.error);
		Assert.Equal(RequestController.ErrorType.ApiFailed, req.errorType);
		Assert.Equal(Api.FailedCode.UnregisteredUserId, req.apiFailedCode);
		Assert.Equal("4", req.errorCode);
	}

	[Fact]
	public void SearchFailedLabelAndCheckApiFailed()
	{
		Assert.Equal("GachaUserItem", Api.SearchFailedLabel(Api.FailedCode.GachaUserItem));
		Assert.Equal("etc", Api.SearchFailedLabel(Api.FailedCode.Success));
		Assert.True(Api.CheckApiFailed(0));
		Assert.False(Api.CheckApiFailed(7));
		Assert.Contains("Api Error: Server Maintenance", Engine.Log);
	}
}
