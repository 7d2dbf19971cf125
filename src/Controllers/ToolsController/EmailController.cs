/*
 * Accepts a POST at /api/send-email from any caller, signed in or not, with the email as a JSON
 * string body. It answers true once EmailService.sendEmail completes; an exception from the
 * service propagates instead.
 */
using Locations_api.Services.ToolsServices;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;

namespace Locations_api.Controllers.ToolsController;

[ApiController]
[Route("[controller]")]
public class EmailController: ControllerBase
{
    private readonly EmailService emailService;

    public EmailController(EmailService emailService)
    {
        this.emailService = emailService;
    }

    [AllowAnonymous]
    [HttpPost]
    [Route("/api/send-email")]
    public async Task<bool> sendEmail([FromBody] string email)
    {
        await emailService.sendEmail(email);
        return true;
    }
}
