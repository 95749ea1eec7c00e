CREATE TABLE tb_Configuration (
    ConfigurationID INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    ConfigurationName VARCHAR(255) NOT NULL,
    ConfigurationValue TEXT,
    Description VARCHAR(255)
);
