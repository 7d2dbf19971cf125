/*
 * Routes user saving and login under api/user to UserLoginService. The save endpoint allows an
 * empty body, which binds the user to null and passes that null on. Login returns whatever string
 * Authenticate produces for the posted user.
 */
using Locations_api.Models.Security;
using Locations_api.Services.SecurityServices;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.ModelBinding;

namespace Locations_api.Controllers.UserControllers;

[Route("api/user")]
[ApiController]
public class UserController
{
    private readonly UserLoginService userLoginService;

    public UserController(UserLoginService userLoginService)
    {
        this.userLoginService = userLoginService;
    }

    [HttpPost]
    public User save([FromBody(EmptyBodyBehavior = EmptyBodyBehavior.Allow)] User user)
    {
        return userLoginService.save(user);
    }

    [HttpPost]
    [Route("/api/user/login")]
    public String login([FromBody] User user)
    {
        return userLoginService.Authenticate(user);
    }
}
