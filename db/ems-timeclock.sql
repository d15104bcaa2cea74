-- EMS time clock tables (MySQL / MariaDB), read and written by src/DorvoZa/Db (ConHolder, EmployeeManager,
-- Storage/PunchClockStorage). The program's setting ConnectionStrings:Ems names the database.
CREATE TABLE IF NOT EXISTS transmitter (
    id INT AUTO_INCREMENT PRIMARY KEY,
    primary_transmitter BOOLEAN NOT NULL
);

CREATE TABLE IF NOT EXISTS work_code (
    id VARCHAR(32) PRIMARY KEY,
    fmt VARCHAR(64) NOT NULL
);

CREATE TABLE IF NOT EXISTS employee (
    id INT PRIMARY KEY,
    department_id INT NOT NULL,
    work_code VARCHAR(32) NULL
);

CREATE TABLE IF NOT EXISTS schedule_issue (
    employee_id INT NOT NULL,
    issue_key VARCHAR(64) NOT NULL,
    reason VARCHAR(255) NOT NULL,
    PRIMARY KEY (employee_id, issue_key)
);

CREATE TABLE IF NOT EXISTS schedule_invalidation (
    employee_id INT NOT NULL,
    reason VARCHAR(255) NOT NULL,
    PRIMARY KEY (employee_id, reason)
);

CREATE TABLE IF NOT EXISTS punch_clock (
    employee_id INT PRIMARY KEY,
    department_id INT NOT NULL,
    shift_start DATETIME NULL
);

CREATE TABLE IF NOT EXISTS punch (
    id BIGINT AUTO_INCREMENT PRIMARY KEY,
    employee_id INT NOT NULL,
    department_id INT NOT NULL,
    work_code VARCHAR(32) NULL,
    start_time DATETIME NULL,
    end_time DATETIME NULL,
    date_time DATETIME NOT NULL,
    is_break BOOLEAN NOT NULL DEFAULT FALSE,
    comment VARCHAR(255) NULL,
    INDEX (employee_id, start_time)
);
