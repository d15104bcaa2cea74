/*
 * Queues outgoing HTML emails in a process-wide unbounded channel and sends them over SMTP from
 * hosted background services. SendEmailAsync only writes to the static channel. EmailMessageQueue
 * reads from it and sends each message with a timeout; on failure it pushes Relative forward by
 * Interval, counts the attempt, and writes the message as JSON to the EmailBuffers folder while
 * attempts remain. EmailMessageLoader scans that folder every minute, puts due messages back into
 * the channel, and deletes files that are expired or unreadable. Both services depend on the
 * shared channel and on the same folder path under the application base directory.
 */
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using System.Collections.Concurrent;
using System.Net;
using System.Net.Mail;
using System.Threading.Channels;

namespace DorvoZa.Identity.Services.AuthFeatures;

/// <summary>
/// Простой и надежный email-сервис с поддержкой сохранения в файловую систему
/// </summary>
public interface IEmailSender
{
    Task SendEmailAsync(string email, string subject, string htmlMessage);
}

/// <summary>
/// Отправщик email-писем через SMTP с конкурентной буферизацией
/// </summary>
public class EmailSender : IEmailSender
{
    /// <summary>
    /// Конфигурация SMTP-сервера
    /// </summary>
    public class SmtpOptions
    {
        /// <summary>
        /// Адрес SMTP-сервера
        /// </summary>
        public string Server { get; set; } = string.Empty;

        /// <summary>
        /// Порт SMTP-сервера
        /// </summary>
        public int Port { get; set; } = 587;

        /// <summary>
        /// Email для авторизации на SMTP-сервере
        /// </summary>
        public string Email { get; set; } = string.Empty;

        /// <summary>
        /// Пароль для авторизации на SMTP-сервере
        /// </summary>
        public string Password { get; set; } = string.Empty;

        /// <summary>
        /// Время ожидания ответа от SMTP-сервера в секундах
        /// </summary>
        public int Timeout { get; set; } = 60;

        /// <summary>
        /// Флаг использования SSL для соединения с SMTP-сервером
        /// </summary>
        public bool EnableSsl { get; set; } = true;
    }

    /// <summary>
    /// Представление email-письма
    /// </summary>
    public class EmailMessage
    {
        /// <summary>
        /// Уникальный идентификатор письма
        /// </summary>
        public Guid Id { get; set; } = Guid.CreateVersion7();

        /// <summary>
        /// Email получателя
        /// </summary>
        public string Email { get; set; } = string.Empty;

        /// <summary>
        /// Тема письма
        /// </summary>
        public string Subject { get; set; } = string.Empty;

        /// <summary>
        /// HTML-содержимое письма
        /// </summary>
        public string HtmlMessage { get; set; } = string.Empty;

        /// <summary>
        /// Абсолютное время создания письма
        /// </summary>
        public DateTime Created { get; set; } = DateTime.UtcNow;

        /// <summary>
        /// Относительное время создания письма
        /// </summary>
        public DateTime Relative { get; set; } = DateTime.UtcNow;

        /// <summary>
        /// Количество попыток отправки
        /// </summary>
        public byte Attempts { get; set; } = 0;

        /// <summary>
        /// Максимальное количество попыток отправки
        /// </summary>
        public byte MaxAttempts { get; set; } = 3;

        /// <summary>
        /// Интервал времени между попытками отправки
        /// </summary>
        public TimeSpan Interval { get; set; } = TimeSpan.FromMinutes(6);
    }

    /// <summary>
    /// Загрузчик писем из файловой системы в буфер каналов
    /// </summary>
    public class EmailMessageLoader : BackgroundService
    {
        private readonly ILogger<EmailMessageLoader> _logger;
        private readonly string _path;

        public EmailMessageLoader(ILogger<EmailMessageLoader> logger)
        {
            _logger = logger;
            // Must match the folder EmailMessageQueue writes retry files to; both build it from
            // AppContext.BaseDirectory plus EmailBuffers.
            _path = Path.Combine(AppContext.BaseDirectory, "EmailBuffers");

            // Runs at construction, so the folder exists before the first scan.
            EnsureDirectoryExists();
            SetDirectoryPermissions();
        }

        protected override async Task ExecuteAsync(CancellationToken stoppingToken)
        {
            while (!stoppingToken.IsCancellationRequested)
            {
                try
                {
                    // The file list is taken once per pass, so files written during a pass wait
                    // for the next scan a minute later.
                    var files = Directory.GetFiles(_path, "*.json");

                    foreach (var file in files)
                    {
                        try
                        {
                            string json = await File.ReadAllTextAsync(file, stoppingToken);
                            // Deserialize returns null for a JSON null literal, and such files are
                            // deleted below; malformed JSON throws and the file is deleted in the
                            // catch.
                            EmailMessage? message = System.Text.Json.JsonSerializer.Deserialize<EmailMessage>(json);

                            if (message != null)
                            {
                                // Relative is the earliest allowed send time; due messages return
                                // to the channel whatever their age, so the 24-hour check below
                                // only applies to messages still waiting.
                                if (message.Relative < DateTime.UtcNow)
                                {
                                    // Письмо можно отправить
                                    await _buffer.Writer.WriteAsync(message, stoppingToken);

                                    // From here the message exists only in memory until the queue
                                    // writes a new file after another failure.
                                    File.Delete(file);

                                    _logger.LogInformation("Письмо {MessageId} готово к отправке из буфера", message.Id);
                                    continue;
                                }

                                // Письмо перешло лимит в 24 часа, удаляем
                                if (message.Created.AddHours(24) < DateTime.UtcNow)
                                {
                                    File.Delete(file);

                                    _logger.LogInformation("Письмо {MessageId} не отправлено и будет удалено из буфера", message.Id);
                                    continue;
                                }

                                // Not-yet-due, unexpired files stay on disk and are rechecked on
                                // the next pass.
                                _logger.LogInformation("Письмо {MessageId} из буфера будет отправлено отправлено спустя {Total}", message.Id, message.Relative - DateTime.UtcNow);
                                continue;
                            }

                            File.Delete(file);
                        }
                        catch (Exception ex)
                        {
                            _logger.LogError(ex, "Ошибка обработки письма из файла {File}", file);
                            // Any exception while handling a file, including cancellation through
                            // stoppingToken during a read or write, leads to deleting that file.
                            File.Delete(file); // Удаляем плохие файлы
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Catches errors from listing the folder itself, so the loop keeps running.
                    _logger.LogError(ex, "Критическая ошибка при проверке писем в файловой системе");
                }

                // When stoppingToken is cancelled the delay throws, which leaves the loop and ends
                // the service.
                await Task.Delay(TimeSpan.FromMinutes(1), stoppingToken);
            }
        }

        /// <summary>
        /// Обеспечение существования директории для буферизации писем
        /// </summary>
        private void EnsureDirectoryExists()
        {
            if (!Directory.Exists(_path))
            {
                Directory.CreateDirectory(_path);
                _logger.LogInformation("Создана директория для хранения писем: {Path}", _path);
            }
        }

        /// <summary>
        /// Установка разрешений директории для работы с сообщениями (только для Windows)
        /// </summary>
        private void SetDirectoryPermissions()
        {
            // Adds an allow rule giving Authenticated Users read-and-execute access;
            // NoPropagateInherit limits inheritance to the folder's direct files and subfolders.
            if (OperatingSystem.IsWindows())
            {
                try
                {
                    var dirInfo = new DirectoryInfo(_path);
                    var security = dirInfo.GetAccessControl();

                    security.AddAccessRule(new System.Security.AccessControl.FileSystemAccessRule(
                        new System.Security.Principal.SecurityIdentifier(System.Security.Principal.WellKnownSidType.AuthenticatedUserSid, null),
                        System.Security.AccessControl.FileSystemRights.ReadAndExecute,
                        System.Security.AccessControl.InheritanceFlags.ContainerInherit | System.Security.AccessControl.InheritanceFlags.ObjectInherit,
                        System.Security.AccessControl.PropagationFlags.NoPropagateInherit,
                        System.Security.AccessControl.AccessControlType.Allow));

                    dirInfo.SetAccessControl(security);
                    _logger.LogInformation("Установлены права доступа для директории {Path}, даже в защищенной системе.", _path);
                }
                catch (Exception ex)
                {
                    // The failure is logged at debug level only, and construction continues.
                    _logger.LogDebug(ex, "Не удалось установить права доступа, возможно нужны права администратора");
                }
            }
        }
    }

    /// <summary>
    /// Обработчик очереди сообщений с буферизацией
    /// </summary>
    public class EmailMessageQueue : BackgroundService
    {
        private readonly ILogger<EmailMessageQueue> _logger;
        private readonly SmtpOptions _smtpOptions;

        public EmailMessageQueue(ILogger<EmailMessageQueue> logger, SmtpOptions smtpOptions)
        {
            _logger = logger;
            _smtpOptions = smtpOptions;
        }

        protected override async Task ExecuteAsync(CancellationToken stoppingToken)
        {
            // ReadAllAsync waits for messages and stops when the token is cancelled; messages are
            // sent one at a time, in channel order.
            await foreach (var message in _buffer.Reader.ReadAllAsync(stoppingToken))
            {
                try
                {
                    await SendEmailInternalAsync(message);
                    _logger.LogInformation("Письмо успешно отправлено: {MessageId}", message.Id);
                }
                catch (Exception ex)
                {
                    _logger.LogError(ex, "Ошибка отправки письма {MessageId}, попытка {Attempt}",
                        message.Id, message.Attempts + 1);

                    // Обновляем информацию о попытке
                    message.Attempts++;

                    // Проверяем, можно ли повторить
                    if (message.Attempts < message.MaxAttempts)
                    {
                        // Сохраняем письмо для повторной отправки
                        string json = System.Text.Json.JsonSerializer.Serialize(message);
                        // Same folder as the loader; the file is named by message Id, so repeated
                        // failures of one message overwrite a single file.
                        string path = Path.Combine(AppContext.BaseDirectory, "EmailBuffers");
                        string file = Path.Combine(path, $"{message.Id}.json");

                        // Relative was already moved forward before the rethrow, so the loader
                        // holds this file until Interval has passed. With MaxAttempts 3, files are
                        // written after failures one and two (Attempts 1 and 2), and the third
                        // failure goes to the critical log instead.
                        await File.WriteAllTextAsync(file, json, stoppingToken);
                    }
                    else
                    {
                        // The message is dropped here; nothing is written to disk.
                        _logger.LogCritical("Письмо {MessageId} не отправлено после {MaxAttempts} попыток",
                            message.Id, message.MaxAttempts);
                    }
                }
            }
        }

        /// <summary>
        /// Внутренний метод отправки на фоновом потоке
        /// </summary>
        private async Task SendEmailInternalAsync(EmailMessage message)
        {
            try
            {
                using SmtpClient client = new(_smtpOptions.Server, _smtpOptions.Port);

                client.Credentials = new NetworkCredential(_smtpOptions.Email, _smtpOptions.Password);
                // The option is in seconds, while SmtpClient.Timeout is in milliseconds; for
                // example, 60 becomes 60000.
                client.Timeout = _smtpOptions.Timeout * 1000;
                client.EnableSsl = _smtpOptions.EnableSsl;

                // Отправка письма
                var sendPromise = client.SendMailAsync(new MailMessage
                {
                    From = new MailAddress(_smtpOptions.Email, "Platform"),
                    To = { message.Email },
                    Subject = message.Subject,
                    Body = message.HtmlMessage,
                    IsBodyHtml = true
                });

                // WaitAny blocks for up to client.Timeout milliseconds and returns -1 if the send
                // has not finished, which is turned into an exception so it follows the same retry
                // path.
                if (Task.WaitAny([sendPromise], client.Timeout) == -1)
                    throw new InvalidOperationException($"Превышено время ожидания отправки {client.Timeout}ms для {message.Id}");

                // Awaiting the finished task surfaces any exception from the send.
                await sendPromise;
            }
            catch (Exception e)
            {
                // Every failure, including the timeout above, lands here before the rethrow.
                _logger.LogError(e, "Ошибка отправки письма для {MessageId}", message.Id);

                // Указываем дополнительный интервал
                message.Relative = DateTime.UtcNow.Add(message.Interval);
                // Rethrowing lets EmailMessageQueue count the attempt and decide whether to save
                // the message.
                throw;
            }
        }
    }

    private readonly SmtpOptions _smtpOptions;
    /// <summary>
    /// Static, so every EmailSender and both background services share one queue in the process;
    /// unbounded, so writes never wait for space.
    /// </summary>
    public static readonly Channel<EmailMessage> _buffer = Channel.CreateUnbounded<EmailMessage>();

    /// <summary>
    /// Only Server and Port are checked; Port must be between 1 and 65535.
    /// </summary>
    public EmailSender(SmtpOptions smtpOptions)
    {
        // Validate SMTP configuration
        if (string.IsNullOrWhiteSpace(smtpOptions.Server))
        {
            throw new InvalidOperationException("SMTP server not configured");
        }

        if (smtpOptions.Port <= 0 || smtpOptions.Port > 65535)
        {
            throw new InvalidOperationException("Invalid SMTP port");
        }

        _smtpOptions = smtpOptions;
    }

    public async Task SendEmailAsync(string email, string subject, string htmlMessage)
    {
        // Returns once the message is in the channel; Created and Relative default to now, so it
        // is sent as soon as the queue reads it, and SMTP errors never reach this caller.
        await _buffer.Writer.WriteAsync(new EmailMessage
        {
            Email = email,
            Subject = subject,
            HtmlMessage = htmlMessage
        });
    }
}
